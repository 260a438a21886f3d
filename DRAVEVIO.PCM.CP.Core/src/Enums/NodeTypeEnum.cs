/*
 * Node kinds numbered 0 to 11, with the later names as aliases that share those values. A switch
 * cannot have both an alias and its base as case labels, since they are one value.
 */
namespace DRAVEVIO.PCM.CP.Core.Enums
{
    public enum NodeTypeEnum
    {
        FunctionGroup = 0,
        Function = 1,
        ParameterGroup = 2,
        Parameter = 3,
        Menu = 4,
        Root = 5,
        Element = 6,
        MenuGroup = 7,
        Case = 8,
        SLDDatabase = 9,
        SLDTable = 10,
        SLDDATA = 11,
        // Names the DataAccess readers use for the same node kinds.
        ParameterListRoot = Root,
        Parameters = ParameterGroup,
        MenuData = Menu,
        Leaf = Element,
        Items = Element,
        Database = SLDDatabase,
        Table = SLDTable,
        Data = SLDDATA,
    }
}
