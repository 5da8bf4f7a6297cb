/*
 * Gives Web Forms pages one way to take a "json" request parameter and answer it. On Load the
 * value from Request.Params is parsed once into a Parser, and its presence marks the call as AJAX.
 * Pages then read fields through Json, choose an action from Act, and reply with Push. Push always
 * ends the response, so nothing the page does after it reaches the client.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace JsonHelper
{
    /// <summary>
    /// 基础页面
    /// </summary>
    public class JsonBasePage : System.Web.UI.Page
    {
        /// <summary>
        /// Built in Page_Load when "json" is sent, otherwise on the first use of Json.
        /// </summary>
        private Parser tJson;//要处理的JSON
        private string paramJson = "";//传入的JSON        
        private string returnValue = "null";//返回处理结果代码

        private bool isAjax = false;

        /// <summary>
        /// JsonBasePage构造函数
        /// </summary>
        public JsonBasePage()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(this.Page_Load);
        }

        private void Page_Load(object sender, System.EventArgs e)
        {
            paramJson = Request.Params["json"];
            // A missing parameter leaves tJson null and IsAjax false. An empty "json=" value still
            // counts as AJAX.
            if (paramJson == null)
            {
                paramJson = "";
            }
            else
            {
                tJson = new Parser(paramJson);
                isAjax = true;
            }
        }

        /// <summary>
        /// 是否以AJAX的方式进行调用
        /// </summary>
        public bool IsAjax
        {
            get
            {
                return isAjax;
            }
        }

        /// <summary>
        /// 加载后需要提交的参数
        /// </summary>
        public Parser Json
        {
            get
            {
                // Without a json parameter this parses an empty string, which gives no table, so
                // every Get method returns its default.
                if (tJson == null)
                {
                    tJson = new Parser(paramJson);
                }
                return tJson;
            }
        }

        /// <summary>
        /// 操作返回值
        /// </summary>
        public string ReturnValue
        {
            get
            {
                return returnValue;
            }
            set
            {
                returnValue = value;
            }
        }

        public string Act
        {
            get
            {
                // A missing or empty "act" gives an empty string, and the lowercasing means
                // callers compare against lowercase names.
                return Json.GetStringParse("act", "").ToLower();
            }
        }

        /// <summary>
        /// 推送返回值
        /// </summary>
        /// <param name="returnValue"></param>
        public void Push(string returnValue)
        {
            Response.Clear();
            Response.Write(returnValue);
            // Response.End stops the page by throwing, so code after any Push call does not run.
            Response.End();
        }
        /// <summary>
        /// 推送返回值
        /// </summary>
        public void Push()
        {
            Push(returnValue);
        }

        /// <summary>
        /// 用户没有登陆的直接返回
        /// </summary>
        public void UserIsLogin()
        {
            if (!User.Identity.IsAuthenticated)
            {
                Push("loginbad");
            }
        }
    }
}
