namespace CommonRegister.Models
{
    /// <summary>
    /// 产品信息
    /// </summary>
    public class ProductInfo
    {
        /// <summary>
        /// Brand and Product are plain data fields. Only ProductID is sent in the login request.
        /// </summary>
        public string Brand { get; set; }

        public string Product { get; set; }

        /// <summary>
        /// 产品ID
        /// </summary>
        public int ProductID { get; set; }

        /// <summary>
        /// 产品名称
        /// </summary>
        public string ProductName { get; set; }
    }
}
