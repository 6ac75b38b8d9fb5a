/*
 * Fixed column header texts, one field-name mapper shared by every grid, and a per-grid update
 * counter.
 */
using Component.UObj;

namespace Insight
{
    public partial class UObjGrid
    {
        /// <summary>
        /// The Chinese headers after ID read name, value, alias, length, offset and state.
        /// </summary>
        private const string _sIdxColName = "ID";
        private const string _sNameColName = "名称";
        private const string _sValColName = "值";
        private const string _sAliasColName = "别名";
        private const string _sSizeColName = "长度";
        private const string _sOffsetColName = "偏移";
        private const string _sStateColName = "状态";

        /// <summary>
        /// NameSpaceMapper returns each field name unchanged, with an empty prefix.
        /// </summary>
        private static readonly NameSpaceMapper _sNameSpaceMapper = new NameSpaceMapper();

        private int _mGridCtrlUpdateCount;

        /// <summary>
        /// The object table of the grid: the aircraft's, through the Facade.
        /// </summary>
        private static UObjAdmin UObjAdmin => Facade.UObjAdmin;
    }
}
