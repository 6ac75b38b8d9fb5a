using Component.UObj;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Component.Mission.IO
{
    /// <summary>
    /// Mission files: a JSON object {Crc32, Patterns: [pattern waypoints], Cmds: [{Number, Name,
    /// Comment, Phase, Actions: [script lines]}]}.
    /// </summary>
    public static class JsonLoader
    {
        private static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
        {
            Converters =
            {
                new FieldsConverter<UObjFlyPTN>(() => new UObjFlyPTN(0), "Lat", "Lng", "Alt", "Speed", "Pitch",
                    "Speed_ratio", "Ladder_distance", "Entry", "Loitering_time", "Loitering_radius", "Heading",
                    "Immediately", "Immediate_height", "Immediate_distance", "Hover", "Rotate", "Yaw"),
                new FieldsConverter<FlyCmdItem>(() => new FlyCmdItem(), "Number", "Name", "Comment", "Phase", "Actions")
            }
        };

        /// <summary>
        /// Throws on text that is not the JSON of a T, and on empty text.
        /// </summary>
        public static T JsonToMsg<T>(string json) where T : class
        {
            return JsonConvert.DeserializeObject<T>(json, Settings) ?? throw new JsonSerializationException("空的任务文件");
        }

        public static string MsgToJson(object msg)
        {
            return JsonConvert.SerializeObject(msg, Settings);
        }

        public static string Indent(string json)
        {
            return JToken.Parse(json).ToString(Formatting.Indented);
        }
    }
}
