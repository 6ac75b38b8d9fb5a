using System.Collections.Generic;
using System.Linq;
using GISView;

namespace Component.Global
{
    /// <summary>
    /// The bytes a route goes up in: one mission frame per command, numbered in order.
    /// </summary>
    public static class ProtocolUtil
    {
        /// <summary>
        /// Null for a route without commands: there is nothing to send.
        /// </summary>
        public static byte[] GetFlyWayUploadBytes(List<CommandInfo> commands, PKT_TYPE type)
        {
            if (commands == null || commands.Count == 0)
                return null;
            return commands.SelectMany((c, i) => c.GetBytes((short)i)).ToArray();
        }
    }
}
