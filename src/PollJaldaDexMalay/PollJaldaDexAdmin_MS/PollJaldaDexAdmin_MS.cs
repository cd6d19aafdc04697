using System.ComponentModel;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

namespace PollJaldaDexMalay.PollJaldaDexAdmin_MS
{
    [ToolboxItemAttribute(false)]
    public class PollJaldaDexAdmin_MS : WebPart
    {
        // Visual Studio might automatically update this path when you change the Visual Web Part project item.
        private const string _ascxPath = @"~/_CONTROLTEMPLATES/PollJaldaDexMalay/PollJaldaDexAdmin-MS/OpinionPollAdminUserControl.ascx";

        protected override void CreateChildControls()
        {
            // Loading the .ascx at runtime makes the user control supply all markup and behaviour;
            // this web part only hosts it.
            Control control = Page.LoadControl(_ascxPath);
            Controls.Add(control);
        }
    }
}
