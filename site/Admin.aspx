<%@ Page Language="C#" %>
<%@ Import Namespace="PollJaldaDexMalay.PollJaldaDexAdmin_MS" %>
<script runat="server">
    // SharePoint hosts the web part in a zone; this page does that part: it adds the part and renders its children.
    protected void Page_Init(object sender, EventArgs e)
    {
        Control part = new PollJaldaDexAdmin_MS();
        zone.Controls.Add(part);
        zone.SetRenderMethodDelegate((w, c) => { foreach (Control child in part.Controls) child.RenderControl(w); });
    }
</script>
<!DOCTYPE html>
<html>
<head runat="server"><title>Opinion Poll Administration</title></head>
<body>
    <form id="form1" runat="server"><asp:PlaceHolder ID="zone" runat="server" /></form>
</body>
</html>
