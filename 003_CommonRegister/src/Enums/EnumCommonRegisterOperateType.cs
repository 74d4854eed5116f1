/*
 * Names registration operations, from None to a background logon step.
 */
namespace CommonRegister.Enums
{
    internal enum EnumCommonRegisterOperateType
    {
        None,
        Completed,
        GetPermissions,
        GetAuth,
        GetOrders,
        LogOn,
        LogOnBackground,
    }
}
