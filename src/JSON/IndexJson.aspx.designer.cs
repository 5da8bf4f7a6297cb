namespace Json
{
    public partial class IndexJson
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    }
}
