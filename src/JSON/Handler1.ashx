<%@ WebHandler Language="C#" Class="Json.Handler1" %>
