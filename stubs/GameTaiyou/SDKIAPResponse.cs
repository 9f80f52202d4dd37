// Stand-in for the Taiyou channel SDK (GameTaiyou): SDKIAPResponse, the answer of a store purchase.
using System.Text;

namespace GameTaiyou
{
    public class SDKIAPResponse
    {
        /// <summary>0 paid, -1 not paid.</summary>
        public int result;
        public string errorCode = "";
        public string errorMsg = "";
        public string extra = "";
        public string productId = "";
        public string gameOrderId = "";
        public string platformOrderId = "";
        /// <summary>Platform order id of the earlier lost order this purchase makes up for.</summary>
        public string originalPlatformOrderId = "";
        /// <summary>Game order id of the earlier lost order this purchase makes up for.</summary>
        public string originalOrderId = "";

        public string ToJson()
        {
            var sb = new StringBuilder("{");
            sb.Append("\"result\":").Append(result);
            Add(sb, "errorCode", errorCode);
            Add(sb, "errorMsg", errorMsg);
            Add(sb, "extra", extra);
            Add(sb, "productId", productId);
            Add(sb, "gameOrderId", gameOrderId);
            Add(sb, "platformOrderId", platformOrderId);
            Add(sb, "originalPlatformOrderId", originalPlatformOrderId);
            Add(sb, "originalOrderId", originalOrderId);
            return sb.Append('}').ToString();
        }

        private static void Add(StringBuilder sb, string name, string value)
        {
            sb.Append(",\"").Append(name).Append("\":");
            if (value == null)
            {
                sb.Append("null");
                return;
            }
            sb.Append('"');
            foreach (char c in value)
            {
                switch (c)
                {
                    case '"': sb.Append("\\\""); break;
                    case '\\': sb.Append("\\\\"); break;
                    case '\n': sb.Append("\\n"); break;
                    case '\r': sb.Append("\\r"); break;
                    case '\t': sb.Append("\\t"); break;
                    default:
                        if (c < ' ')
                        {
                            sb.Append("\\u").Append(((int)c).ToString("x4"));
                        }
                        else
                        {
                            sb.Append(c);
                        }
                        break;
                }
            }
            sb.Append('"');
        }
    }
}
