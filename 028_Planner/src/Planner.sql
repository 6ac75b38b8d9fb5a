-- Tables of the route planner, made when the data file has none.
CREATE TABLE IF NOT EXISTS UAV (Uav INTEGER PRIMARY KEY, Name TEXT, Type TEXT, Speed REAL);
CREATE TABLE IF NOT EXISTS Camera (Id INTEGER PRIMARY KEY AUTOINCREMENT, Uav INTEGER, Name TEXT, Focal REAL, Px REAL, Width INTEGER, Height INTEGER, HView REAL);
CREATE TABLE IF NOT EXISTS CombinePlanTask (Id INTEGER PRIMARY KEY AUTOINCREMENT, Area TEXT, Tasks TEXT, Outline TEXT);
-- Speed in m/s; focal length in mm, pixel size in µm, horizontal view angle in degrees.
INSERT INTO UAV VALUES (0, '多旋翼', 'MULTIROTOR', 8), (1, '固定翼', 'FIXEDWING', 20), (2, '垂直起降', 'VTOL', 18);
INSERT INTO Camera (Uav, Name, Focal, Px, Width, Height, HView) VALUES
  (0, '全画幅 35mm', 35, 4.5, 7952, 5304, 54.1),
  (0, '全画幅 24mm', 24, 4.5, 7952, 5304, 73.4),
  (1, '全画幅 35mm', 35, 4.5, 7952, 5304, 54.1),
  (2, '全画幅 35mm', 35, 4.5, 7952, 5304, 54.1);
