using SDK;


namespace ObraRo
{
    /// <summary> 公告-拉取公告列表 函数 </summary>
    public class FetchPack
    {
        /// <summary>語言對應表 ex. zh_TW</summary>
        public string game_language;

        /// <summary>玩家所在區域  ex.  TWN</summary>
        public string game_region;

        /// <summary>場景 1 ~ 10</summary>
        public string scene;

        /// <summary>資料頁碼，第一頁 = 0</summary>
        public string page_num;

        /// <summary>一頁資料筆數</summary>
        public string page_size;

        /// <summary>伺服器 ID</summary>
        public string server_id;

        /// <summary>平台給予的 SDK_OPEN_ID_TW</summary>
        public string sdk_open_id;

        /// <summary>伺服器SDK登入採用</summary>
        public string zone_id;

        /// <summary>角色 ID </summary>
        public string role_id;
    }
}
