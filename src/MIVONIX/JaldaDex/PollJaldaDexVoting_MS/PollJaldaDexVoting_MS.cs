using System.Web.UI;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.WebControls;
using Microsoft.SharePoint;
using Microsoft.SharePoint.WebControls;
using System.Xml.Serialization;
using System.ComponentModel;

namespace MIVONIX.JaldaDex.PollJaldaDexVoting_MS
{
    /// <summary>
    /// Hidden from the web part gallery toolbox.
    /// </summary>
    [ToolboxItemAttribute(false)]
    public class PollJaldaDexVoting_MS : WebPart
    {
        // Visual Studio might automatically update this path when you change the Visual Web Part project item.
        private const string _ascxPath = @"~/_CONTROLTEMPLATES/MIVONIX.JaldaDex/PollJaldaDexVoting-MS/OpinionPollVotingUserControl.ascx";

        protected override void CreateChildControls()
        {
            // All UI lives in the user control at this path; the web part only hosts it.
            Control control = Page.LoadControl(_ascxPath);
            Controls.Add(control);
        }
    }
}
