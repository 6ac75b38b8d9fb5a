/*
 * A list of named values, as SetMultValueAsync takes them for one write.
 */
using System.Collections.Generic;

namespace PluginAbs
{
    public class TargetParaList : List<TargetPara>
    {
    }
}
