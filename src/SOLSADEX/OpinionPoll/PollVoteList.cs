/*
 * Reads and deletes the votes of one poll. The votes live in a per-poll list named "Poll Votes-"
 * followed by the poll ID, on the site given by the "listpoll" app setting. GetResult turns each
 * list item into a PollVote, and DeleteVote removes one item by its ID. Each call opens and
 * disposes its own site and web, so no connection is shared between calls. Neither method lets an
 * exception out: GetResult returns the votes read so far, and DeleteVote returns the error text.
 */
using System;
using System.Collections.Generic;
using System.Web;
using Microsoft.SharePoint;
using System.Web.Configuration;

namespace SOLSADEX.OpinionPoll
{
    /// <summary>
    /// Lists to view and delete poll votes
    /// </summary>
    /// 

    public class PollVoteList
    {
        /// <summary>
        /// Read when the object is built. If the "listpoll" setting is absent, the indexer gives
        /// null and ToString throws, so no instance can be made.
        /// </summary>
        string listLocation = WebConfigurationManager.AppSettings["listpoll"].ToString();

        string spsite;

        public string SPPollSite
        {
            set;
            get;
        }

        public string SPPollList
        {
            set;
            get;
        }

        public string SPPollListAnswer
        {
            set;
            get;
        }


        public string SPPollListVote
        {
            set;
            get;
        }

        /// <summary>
        /// The methods below build the vote list name from the poll ID and do not read the
        /// list-name properties set here.
        /// </summary>
        public PollVoteList(string splist, string splistanswer)
        {
            spsite = SPPollSite;
            SPPollList = splist;
            SPPollListAnswer = splistanswer;
        }

        public PollVoteList(string spvotelist)
        {
            SPPollListVote = spvotelist;

        }

        public PollVoteList()
        {

        }

        #region List Methods

        /// <summary>
        /// Get votes of a poll
        /// </summary>
        /// <param name="poll">poll ID</param>
        /// <returns>List of poll votes</returns>
        public List<PollVote> GetResult(int poll)
        {
            List<PollVote> pollVoted = new List<PollVote>();

            try
            {
                using (SPSite site = new SPSite(listLocation))
                {
                    using (SPWeb web = site.OpenWeb())
                    {
                       
                        SPQuery query = new SPQuery();
                        query.ViewFields = "<FieldRef Name=\"AnswerPicked\" /><FieldRef Name=\"Title\" /><FieldRef Name=\"VoterEmail\" />";

                        query.Query = "<Query><Where><IsNotNull><FieldRef Name=\"Title\" /></IsNotNull></Where></Query>";

                        // For poll 7 this opens "Poll Votes-7". If that list is absent, the
                        // indexer throws, and the caught exception leaves the result empty.
                        string _mlist = "Poll Votes-" + poll.ToString();
                        SPList list = web.Lists[_mlist];

                        SPListItemCollection collListItems = list.GetItems(query);

                        PollVote _pollVote;
                        foreach (SPListItem oListItem in collListItems)
                        {
                            _pollVote = new PollVote();

                            // An empty field reads as empty text, so every vote is listed.
                            _pollVote.Title = Convert.ToString(oListItem["Title"]);
                            _pollVote.AnswerPicked = Convert.ToString(oListItem["AnswerPicked"]);
                            // The VoterEmail field is what fills IPAddress.
                            _pollVote.IPAddress = Convert.ToString(oListItem["VoterEmail"]);
                            // ID and Created are read although they are not in ViewFields. A null
                            // in either, or a Created value that fails to parse, throws and ends
                            // the loop, keeping the votes added before it.
                            _pollVote.ID = Convert.ToInt32(oListItem["ID"].ToString());
                            _pollVote.Created = DateTime.Parse(oListItem["Created"].ToString());


                            pollVoted.Add(_pollVote);
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
            return pollVoted;
        }

        /// <summary>
        /// Delete vote by ID
        /// </summary>
        /// <param name="delID">vote ID</param>
        /// <param name="poll">poll ID</param>
        /// <returns></returns>
        public String DeleteVote(int delID, int poll)
        {
            try
            {
                

                using (SPSite site = new SPSite(listLocation))
                {
                    using (SPWeb web = site.OpenWeb())
                    {
                        // The site's prior AllowUnsafeUpdates value is saved so it can be put back
                        // after the delete.
                        bool enableUnsafe = web.AllowUnsafeUpdates;
                        web.AllowUnsafeUpdates = true;

                        SPQuery oQuery = new SPQuery();
                        string newID = delID.ToString();
                        oQuery.Query = "<Where><Eq><FieldRef Name='ID' /><Value Type='Counter'>" + newID + "</Value></Eq></Where>";

                        string _mlist = "Poll Votes-" + poll.ToString();
                        SPList oList = web.Lists[_mlist];
                        // GetItemById throws when no vote has this ID, and that comes back as the
                        // "Error: ..." text.
                        SPListItem oListItem = oList.GetItemById(int.Parse(newID));

                        oListItem.Delete();

                        web.AllowUnsafeUpdates = enableUnsafe;

                        return "Vote successfully deleted";
                    }
                }
            }
            catch (Exception ex)
            {
                // Callers get text either way: a success message, or "Error: " followed by the
                // exception message.
                return string.Format("{0}: {1}", "Error", ex.Message);
            }

        }
        #endregion
    }
}
