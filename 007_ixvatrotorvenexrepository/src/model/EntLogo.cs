namespace ixvatro.torvenex.repository.model {

    /// <summary>
    /// 企业Logo类型
    /// </summary>
    public enum EntLogo {
        /// <summary>
        /// 企业Logo
        /// </summary>
        EntLogo = 0,

        /// <summary>
        /// 首页Logo
        /// </summary>
        HomeLogo = 1,

        /// <summary>
        /// 企业Logo（服务端类型名 qy）
        /// </summary>
        qy = 2
    }

}
