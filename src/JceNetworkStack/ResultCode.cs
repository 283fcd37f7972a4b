/*
 * Numeric result codes held in static readonly int fields. By the grouping comments, locally
 * detected failures sit in negative bands: -80x for request handling, -82x for HTTP transport,
 * -84x for empty HTTP results, -86x for JCE coding, and -87x for parsing, decryption, storage,
 * retry and token problems. The fields are not const, so they cannot be switch case labels;
 * compare with ==.
 */
namespace JceNetworkStack
{
    public static class ResultCode
    {
        #region 错误响应码

        /// <summary>
        /// Code_OK has no initializer, so it is 0.
        /// </summary>
        public static readonly int Code_OK;

        public static readonly int Code_Unknown = -1;

        //无直播权限
        public static readonly int Code_NOLiveAuth = -2;
        public static readonly int Code_PunishNoAuth = -2003;
        /// <summary>
        /// -800
        /// </summary>
        public static readonly int Code_Network_Unavaiable = -800;
        //取消请求
        public static readonly int Code_Canceled = -801;
        //-802-------请求参数错误
        public static readonly int Code_Request_ParamErr = -802;


        //取得的结果非预期（例如取到html 而不是内容）
        public static readonly int Code_Received_Html = -803;

        //----------Http错误
        //没有直播权限

        public static readonly int Code_Not_HAVE_LIVE_AUTH = -370;

        public static readonly int Code_Om_Not_PASS = -372;

        /// <summary>
        /// Code_Not_Set_Om is 700, positive unlike its neighbours, so a code's sign alone does not
        /// tell whether it belongs to this list.
        /// </summary>
        public static readonly int Code_Not_Set_Om = 700;

        /// <summary>
        /// Code_Http_MalformedURLErr opens the -82x HTTP transport band, which runs to -827.
        /// </summary>
        public static readonly int Code_Http_MalformedURLErr = -820;
        //HTTP协议异常
        public static readonly int Code_Http_Client_ProtocolErr = -821;
        //Http连接超时
        public static readonly int Code_Http_Connect_TimeOut = -822;
        //Http读取超时
        public static readonly int Code_Http_Socket_Timeout = -823;
        //http连接错误
        public static readonly int Code_Http_ConnectErr = -824;
        //http socket错误
        public static readonly int Code_Http_SocketErr = -825;
        //http IO错误
        public static readonly int Code_Http_IOErr = -826;

        //无法解析Http返回码
        public static readonly int Code_Http_Err = -827;
        //Http请求结果为Null
        public static readonly int Code_Http_EntityNull = -840;
        //Http请求结果为BizType REQUEST 下返回TcpRsp为null
        public static readonly int Code_Http_ResponseNull = -841;

        /// <summary>
        /// Code_Invalid_Inner_Account (1015006) and Code_Time_Out (1015005) are seven-digit
        /// positive values, unlike the local -8xx codes.
        /// </summary>
        public static readonly int Code_Invalid_Inner_Account = 1015006;
        //Response返回的超时码
        public static readonly int Code_Time_Out = 1015005;
        //JCE返回的临时错误
        public static readonly int Code_JceErr_Response = -861;
        //Jce解析Body失败
        public static readonly int Code_JceErr_Body = -862;
        //jce编码请求包体失败
        public static readonly int Code_JceErr_Request = -863;
        //返回包ID不匹配
        public static readonly int Code_JceErr_CMDIDErr = -864;
        //响应返回包没数据，但也没错误码
        public static readonly int Code_JceErr_DataErr = -865;
        //json解析失败
        public static readonly int Code_JSON_Err = -873;
        //解密失败
        public static readonly int Code_DecryptErr = -872;
        //sql错误
        public static readonly int Code_SQLite_Err = -874;

        //Retry超时，截断轮询
        public static readonly int Code_Retry_Timeout = -875;
        //用户校验已失效，重新登录
        public static readonly int Code_Token_Overdue = -895;
        //任何错误码都比这个小
        public static readonly int Code_Max = 1000000;
        //任何响应码都比这个小
        public static readonly int Code_ResponseCode_Max = 3000000;
        //即时通讯登录时没有获取到必要的数据
        public static readonly int Code_Insufficient_Login_Data = -1755555;


        //通用错误码
        //含违禁词
        public static readonly int Dirty_Check_DirtyWord = -1007;
        //标题太长
        public static readonly int TOPIC_TOO_LONG = -1010;
        //1.mengqiu请求次数/cnt已超标
        public static readonly int Free_gift_use_out = -102;


        /// <summary>
        /// 102 matches LoginConst.ERR_HEAD_INNER_TOKEN, and Free_gift_use_out above is -102, so
        /// checks must compare the signed value.
        /// </summary>
        public static readonly int Code_Property_Login_verify_failed = 102;

        #endregion



    }

}
