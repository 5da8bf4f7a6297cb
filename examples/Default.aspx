<%@ Page Language="C#" Inherits="JsonHelper.JsonBasePage" %>
<script runat="server">
    // JsonBasePage has parsed the "json" parameter before this runs; Push ends the response.
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsAjax)
        {
            return;
        }
        switch (Act)
        {
            case "show":
                Push(JsonHelper.Viewer.show(Json.Parse()));
                break;
            case "tojson":
                var sb = new System.Text.StringBuilder();
                JsonHelper.ToJson.ToJSON(ref sb, new object[] { Json.GetStringParse("name", "nobody"), Json.GetIntParse("count", 0), Json.GetBooleanParse("ok", false) });
                Push(sb.ToString());
                break;
            default:
                Push();
                break;
        }
    }
</script>
<p>Send json={"act":"show", ...} or json={"act":"tojson", "name":..., "count":..., "ok":...} to this page.</p>
