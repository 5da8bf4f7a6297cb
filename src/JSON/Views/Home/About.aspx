<%@ Page Language="C#" Inherits="System.Web.Mvc.ViewPage" %>
<!DOCTYPE html>
<html>
<head><title>About</title></head>
<body>
    <h1>About</h1>
    <p>The home page answers the scores as JSON; IndexJson.aspx lists the people a page at a time.</p>
</body>
</html>
