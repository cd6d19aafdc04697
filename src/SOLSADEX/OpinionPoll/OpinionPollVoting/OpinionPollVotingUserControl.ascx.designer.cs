using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

namespace SOLSADEX.OpinionPoll.OpinionPollVoting
{
    public partial class OpinionPollVotingUserControl
    {
        protected Label lblHeader;
        protected HtmlGenericControl vote;
        protected HtmlGenericControl postresponse;
        protected Label lblThankYou;
        protected Label lblQuestion;
        protected RequiredFieldValidator rfvAnswerRb;
        protected CustomValidator rfvAnswerCb;
        protected RadioButtonList rbAnswer;
        protected CheckBoxList cbAnswer;
        protected PlaceHolder phResponse;
        protected PlaceHolder phStat;
        protected HtmlGenericControl cnt;
        protected Label lblResultCount;
        protected HtmlGenericControl previousPoll;
        protected Label lblSeePreviousPoll;
        protected GridView grdPreviousPoll;
        protected HtmlGenericControl res;
        protected Label lblQuestionResult;
        protected PlaceHolder phPrevPoll;
        protected Label lblResultCountPrev;
        protected Button lnkVote;
        protected LinkButton lnkShowResult;
        protected LinkButton lnkBack;
        protected LinkButton lnkSeePreviousPoll;
    }
}
