<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="IndexJson.aspx.cs" Inherits="Json.IndexJson" %>
<!DOCTYPE html>
<html>
<head>
    <title>People</title>
</head>
<body>
    <form id="form1" runat="server">
        <table id="people" border="1">
            <thead><tr><th>PNum</th><th>PName</th><th>PAge</th></tr></thead>
            <tbody></tbody>
        </table>
        <p>
            <button type="button" id="previous">Previous</button>
            <span id="page"></span>
            <button type="button" id="next">Next</button>
        </p>
    </form>
    <script>
        // Reads one page of the {total, data} answer of Handler1.ashx; pageIndex starts at 0.
        var pageIndex = 0, pageSize = 5, total = 0;
        function load(index) {
            var xhr = new XMLHttpRequest();
            xhr.open("GET", "Handler1.ashx?pageIndex=" + index + "&pageSize=" + pageSize);
            xhr.onload = function () {
                var answer = JSON.parse(xhr.responseText), rows = "";
                answer.data.forEach(function (p) {
                    rows += "<tr><td>" + p.PNum + "</td><td>" + p.PName + "</td><td>" + p.PAge + "</td></tr>";
                });
                document.querySelector("#people tbody").innerHTML = rows;
                pageIndex = index;
                total = answer.total;
                var pages = Math.max(1, Math.ceil(total / pageSize));
                document.getElementById("page").textContent = "Page " + (index + 1) + " of " + pages + ", " + total + " people";
                document.getElementById("previous").disabled = index == 0;
                document.getElementById("next").disabled = index + 1 >= pages;
            };
            xhr.send();
        }
        document.getElementById("previous").onclick = function () { load(pageIndex - 1); };
        document.getElementById("next").onclick = function () { load(pageIndex + 1); };
        load(0);
    </script>
</body>
</html>
