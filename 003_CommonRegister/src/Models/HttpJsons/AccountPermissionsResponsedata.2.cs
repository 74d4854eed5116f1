namespace CommonRegister.Models.HttpJsons
{
    /// <summary>
    /// 账户产品权限信息
    /// </summary>
    public class AccountPermissionsResponseData
    {
        /// <summary>
        /// 产品权限信息列表
        /// </summary>
        public ProductPermission[] products { get; set; }
    }
}
