<%@ Page Language="C#" %>
<!DOCTYPE html>
<html>
<head>
    <title>Non Productive Input</title>
</head>
<body>
    <h1>Non Productive Input</h1>
</body>
</html>
