/*
 * Static readonly login type codes, their string forms and login-related error codes.
 */
using System.Security.Cryptography;


namespace JceNetworkStack
{
    public static class LoginConst
    {
        /// <summary>
        /// No initializer, so the value is 0, which keeps it apart from the WX (1) and QQ (2) types
        /// below.
        /// </summary>
        public static readonly int MGJOR_LOGINTYPE_NONE;

        /// <summary>
        /// Result values share numbers with the login types (RESULT_LOGIN_SUCCESS and
        /// MGJOR_LOGINTYPE_WX are both 1), so compare each value only within its own group.
        /// </summary>
        public static readonly int RESULT_LOGIN_SUCCESS = 1;

        public static readonly int RESULT_LOGIN_FAILED = 8;

        public static readonly int MGJOR_LOGINTYPE_WX = 1;

        public static readonly int MGJOR_LOGINTYPE_QQ = 2;

        public static readonly string MGJOR_LOGINTYPE_QQ_STR = "qq";

        public static readonly string MGJOR_LOGINTYPE_WX_STR = "wx";


        //Token无效
        public static readonly int ERR_HEAD_INNER_TOKEN = 102;
        //Token无效 删除本地并重新登陆
        public static readonly int ERR_HEAD_NEED_CLEAR = 103;
        //校验换票失败
        public static readonly int ERR_CHECK_VIDEOTOKEN = 1015;
        //校验换票失败
        public static readonly int ERR_CHECK_PTLOGIN = 1020;
        //拉取userinfo时候返回的UI_TOKEN_OVERDUE
        public static readonly int ERR_TOKEN_EXPIRED = -11;
    }
}
