<%@ Application Language="C#" Inherits="JSON.MvcApplication" %>
