/*
 * Names three kinds of user change: adding, removing or modifying something.
 */
namespace DRAVEVIO.PCM.CP.InstanceData.Enums
{
    public enum UserAction
    {
       /// <summary>
       /// As the first member, Add is 0, the default of an unset UserAction.
       /// </summary>
       Add,
       Remove,
       Modify
    }
}
