/*
 * Builds display tables from a mission's pattern waypoints and its commands, one row per item in
 * the order given. Every value except the row index is stored as text. The pattern table is filled
 * by column position and the command table by column name.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Component.Mission;
using Component.UObj;

namespace MissionEditor
{
    /// <summary>
    /// The tables the editor shows for a mission: its pattern waypoints and its commands.
    /// </summary>
    public static class MissionTables
    {
        // 航迹点数据绑定表
        public static DataTable GenPtnDt(IEnumerable<UObjFlyPTN> ptns)
        {
            DataTable dt = new DataTable("Pattern");
            // The rows below fill these 18 columns by position, so a column added or moved here
            // needs the same change in the row code.
            dt.Columns.Add("序号", typeof(int));
            dt.Columns.Add("纬度(Lat)", typeof(string));
            dt.Columns.Add("经度(Lng)", typeof(string));
            dt.Columns.Add("海拔(Alt)", typeof(string));
            dt.Columns.Add("速度(S)", typeof(string));

            dt.Columns.Add("Pitch", typeof(string));
            dt.Columns.Add("Speed_ratio", typeof(string));
            dt.Columns.Add("Ladder_distance", typeof(string));
            dt.Columns.Add("Entry", typeof(string));

            dt.Columns.Add("Loitering_time", typeof(string));
            dt.Columns.Add("Loitering_radius", typeof(string));
            dt.Columns.Add("Heading", typeof(string));
            dt.Columns.Add("Immediately", typeof(string));

            dt.Columns.Add("Immediate_height", typeof(string));
            dt.Columns.Add("Immediate_distance", typeof(string));
            dt.Columns.Add("Hover", typeof(string));
            dt.Columns.Add("Rotate", typeof(string));
            dt.Columns.Add("Yaw", typeof(string));

            int num = 0;
            foreach (var p in ptns)
            {
                var pn = 0;
                DataRow dr = dt.NewRow();
                // num is raised before it is read, so the first waypoint gets 0 and the third gets
                // 2; waypoints are numbered from zero, unlike commands.
                dr[pn++] = ++num - 1;

                dr[pn++] = p.Lat.ToString();
                dr[pn++] = p.Lng.ToString();
                dr[pn++] = p.Alt.ToString();
                dr[pn++] = p.Speed.ToString();

                dr[pn++] = p.Pitch.ToString();
                dr[pn++] = p.Speed_ratio.ToString();
                dr[pn++] = p.Ladder_distance.ToString();
                // Booleans are written in lowercase as true or false, where bool.ToString would
                // give True or False.
                dr[pn++] = p.Entry ? "true" : "false";

                dr[pn++] = p.Loitering_time.ToString();
                dr[pn++] = p.Loitering_radius.ToString();
                dr[pn++] = p.Heading.ToString();
                dr[pn++] = p.Immediately ? "true" : "false";

                dr[pn++] = p.Immediate_height.ToString();
                dr[pn++] = p.Immediate_distance.ToString();
                dr[pn++] = p.Hover.ToString();
                dr[pn++] = p.Rotate.ToString();
                dr[pn++] = p.Yaw.ToString();


                dt.Rows.Add(dr);
            }

            return dt;
        }


        // 飞行指令
        public static DataTable GenCmdDt(IEnumerable<FlyCmdItem> items)
        {
            DataTable dt = new DataTable("Command");
            dt.Columns.Add("序号", typeof(int));
            dt.Columns.Add("Number", typeof(int));
            dt.Columns.Add("Name", typeof(string));
            dt.Columns.Add("Comment", typeof(string));
            dt.Columns.Add("Phase", typeof(string));
            dt.Columns.Add("Actions", typeof(string));

            // Rows are numbered from 1 here, while Number is copied as the item holds it and need
            // not match this count.
            int num = 1;
            foreach (var item in items)
            {
                DataRow dr = dt.NewRow();
                var strs = item.Actions.Select(e => e.ToString()).ToList();
                // All script lines go into one cell, so lines a and b show as a , b, and a command
                // with no lines shows an empty cell.
                var act = string.Join(" , ", strs);
                dr["序号"] = num++;
                dr["Number"] = item.Number;
                dr["Name"] = item.Name;
                dr["Comment"] = item.Comment;
                dr["Phase"] = item.Phase;
                dr["Actions"] = act;
                dt.Rows.Add(dr);
            }

            return dt;
        }
    }
}
