/*
 * Reads and writes the poll lists in SharePoint, at the site URL held in the "listpoll" app
 * setting. There are three kinds of list: a poll list, an answer list, and one vote list per poll
 * named "Poll Votes-" followed by the poll ID. GetActivePoll picks the poll to show and fills its
 * options through GetAnswer. AddPollAnswer writes vote rows into a vote list, and CalcResult joins
 * GetResult and GetAnswer into one count per option. Every read method catches all exceptions and
 * returns an empty list or an unfilled object, so a failed read looks the same as having no data.
 * PollAnswer, PollVote and PollMaster carry the values mapped from list items.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.SharePoint;
using System.Web.Configuration;


namespace SOLSADEX.OpinionPoll
{
    /// <summary>
    /// Holds only the list names the queries use; nothing is cached between calls, since each
    /// method opens its own SPSite and SPWeb from listLocation and disposes them before returning.
    /// </summary>
    public class PollVoteListAnswer
    {
        #region Global Paramater
        //Global system scaling paramater will be use through out the process

        //This is the parameter use to call the webclient service
        private string spsite = null;

        //Configure UNC webserver list management 
        private string listLocation = WebConfigurationManager.AppSettings["listpoll"].ToString();
        #endregion

        //Set and get Global Parameter
        public string SPPollSite
        {
            // No method here opens spsite; every list access goes through listLocation, so this
            // property does not change which site is used.
            set { spsite = value; }
            get { return spsite; }
        }

        /// <summary>
        /// Name of the poll list that GetActivePoll, ViewPollByID and ViewAllPoll open.
        /// </summary>
        public string SPPollList { set; get; }

        //Share Point query field answer
        public string SPPollListAnswer { set; get; }
        /// <summary>
        /// Name of the vote list that AddPollAnswer writes to; it is also stored as each vote's
        /// Title, which PollVote.PollID later parses.
        /// </summary>
        public string SPPollListVote { set; get; }

        #region constructor
        //Constructor already Initialize
        /// <summary>
        /// Used to create answer for poll
        /// </summary>
        /// <param name="splist"></param>
        public PollVoteListAnswer(string splist, string splistanswer)
        {
            //Initialize All Paramater First for create poll
            spsite = SPPollSite;
            // This is the only constructor that sets SPPollListAnswer, which GetAnswer needs, and
            // through it GetActivePoll and CalcResult; the vote list name stays null.
            SPPollList = splist;
            SPPollListAnswer = splistanswer;
        }

        /// <summary>
        /// Sets only the vote list name for AddPollAnswer; the poll and answer list names stay
        /// null, so methods that open those lists fail and return their empty defaults.
        /// </summary>
        public PollVoteListAnswer(string spvotelist)
        {
            SPPollListVote = spvotelist;
        }

        /// <summary>
        /// Leaves every list name null; GetResult still works, because it builds its vote list name
        /// from the poll ID.
        /// </summary>
        public PollVoteListAnswer()
        {           
        }
        #endregion

        //Answer polling method
        #region Add Answer for Vote List
        /// <summary>
        /// VOTE LIST allow to add only.
        /// A list that record only the user who does the poll anser
        /// </summary>
        /// <param name="itemAddList"></param>
        /// <returns></returns>
        public bool AddPollAnswer(List<PollVote> itemAddList)
        {
            // Any exception thrown while adding the votes ends in the catch, which returns false.
            try
            {
                // Written inside the delegate and read after it returns; it becomes true only
                // after the loop has saved every vote.
                bool isCreated=false ;

                // The SPSite is created inside the elevated delegate, so the elevated identity
                // applies to the list writes that follow.
                SPSecurity.RunWithElevatedPrivileges(delegate()
                {
                    using (SPSite Site = new SPSite(listLocation))
                    {
                        using (SPWeb web = Site.OpenWeb())
                        {
                            //Configure site permission accessibility  
                            bool previousState = web.AllowUnsafeUpdates;
                            // Unsafe updates stay enabled for the item writes, and the saved value
                            // is put back once the loop ends.
                            web.AllowUnsafeUpdates = true;

                            //Open existing list from the web server
                            SPList temp = web.Lists[SPPollListVote];

                            //Create a new list item
                            SPListItem item;

                            // Each vote becomes its own item. If one Update fails, the items saved
                            // before it stay in the list and the method returns false. An empty
                            // itemAddList adds nothing and returns true.
                            foreach (PollVote newVote in itemAddList)
                            {
                                //Creating new items
                                item = temp.Items.Add();
                                // Title receives the vote list name, e.g. "Poll Votes-12", which
                                // PollVote.PollID parses back to 12.
                                item["Title"] = SPPollListVote;
                                // The VoterEmail column stores the vote's IPAddress value;
                                // GetResult maps that column back into IPAddress.
                                item["VoterEmail"] = newVote.IPAddress;
                                item["AnswerPicked"] = newVote.AnswerPicked;
                                item.Update();
                            }

                            isCreated = true;

                            //Rollback permissions states
                            web.AllowUnsafeUpdates = previousState;

                        }
                    }
                });
                return isCreated;
            }
            catch (Exception)
            {
                return false;
            }
        }
        #endregion

        #region Get Active Poll
        /// <summary>
        /// Method to get polling to be displayed. Only one item would be return.
        /// </summary>
        public PollMasterAnswer GetActivePoll()
        {
            #region Query Object
            // The Query text starts with OrderBy and then Where: items come sorted by ExpiresOn
            // ascending and are limited to Active equal to Yes with ExpiresOn on or after today.
            string strQuery = "<OrderBy>" +
                                        "<FieldRef Name=\"ExpiresOn\"></FieldRef>" +
                                    "</OrderBy>" +
                                    "<Where>" +
                                        "<And>" +
                                            "<Eq>" +
                                                "<FieldRef Name=\"Active\"></FieldRef>" +
                                                "<Value Type=\"Choice\">Yes</Value>" +
                                            "</Eq>" +
                                            "<Ge>" +
                                                "<FieldRef Name=\"ExpiresOn\"></FieldRef>" +
                                                "<Value Type=\"DateTime\">" +
                                                    "<Today />" +
                                                "</Value>" +
                                            "</Ge>" +
                                        "</And>" +
                                    "</Where>";
            #endregion

            #region Field reference
            string ViewFields = "<FieldRef Name=\"Title\" />" +
                                        "<FieldRef Name=\"Active\" />" +
                                        "<FieldRef Name=\"AnonsCanVote\" />" +
                                        "<FieldRef Name=\"Category\" />" +
                                        "<FieldRef Name=\"ExpiresOn\" />" +
                                        "<FieldRef Name=\"ID\" />" +
                                        "<FieldRef Name=\"SortOrder\" />" +
                                        "<FieldRef Name=\"MultipleChoice\" />" +
                                        "<FieldRef Name=\"Author\" />" +
                                        "<FieldRef Name=\"Created\" />" +
                                        "<FieldRef Name=\"Editor\" />" +
                                        "<FieldRef Name=\"Modified\" />";
            #endregion

            //Getting config list to be used                              
            #region SPQuery Object
            PollMasterAnswer results = new PollMasterAnswer();

            // A failure leaves results with whatever was set before it, possibly with no options
            // loaded.
            try
            {
                using (SPSite Site = new SPSite(listLocation))
                {
                    using (SPWeb web = Site.OpenWeb())
                    {
                        //Query use in asp.net
                        SPQuery query = new SPQuery();
                        query.ViewFields = ViewFields;
                        query.Query = strQuery;

                        SPList temp = web.Lists[SPPollList];                       
                        SPListItemCollection collection = temp.GetItems(query);

                        // The loop checks Active and expiry again, against the current time rather
                        // than just today's date, so a poll that expired earlier today is skipped.
                        // Every match overwrites results, so the last match wins. With the
                        // ascending sort, that is the matching poll that expires latest; e.g. of
                        // polls expiring in 3 and 10 days, the 10-day one is returned.
                        foreach (SPListItem item in collection)
                        {
                            // A null Active or ExpiresOn value throws here, and the catch then
                            // returns the partly filled result.
                            if (string.Compare(item["Active"].ToString(), "Yes", true) == 0 && DateTime.Compare(DateTime.Parse(item["ExpiresOn"].ToString()), DateTime.Now) > 0)
                            {
                                //It should return one value
                                results.PollID = Convert.ToInt32(item["ID"]);
                                results.PollTitle = item["Title"].ToString();
                                results.ExpireOn = DateTime.Parse(item["ExpiresOn"].ToString());
                                results.IsActive = item["Active"].ToString();
                                results.AnonymousVote = item["AnonsCanVote"].ToString();
                                results.MultiChoice = item["MultipleChoice"].ToString();                               
                            }
                        }

                        // If no poll matched, PollID is 0 and the answer lookup asks for options
                        // with PollID 0.
                        results.PollAnswerList = GetAnswer(results.PollID);
                    }
                }
            }
            catch (Exception)
            {
            }
            #endregion

            return results;
        }
        #endregion

        #region Get Result
        ///<summary>
        ///Get Result
        ///Read from PolVote list
        ///return List<PollVote>
        ///</summary>
        public List<PollVote> GetResult(int poll)
        {            
            // The Where keeps only rows that have a Title; the loop below adds every returned row
            // without checking which poll it belongs to.
            string strQuery = "<Query>" +                                   
                                "<Where>" +
                                    "<IsNotNull>" +
                                        "<FieldRef Name=\"Title\" />" +
                                    "</IsNotNull>" +               
                                "</Where>" +
                            "</Query>";
            string ViewFields = "<FieldRef Name=\"AnswerPicked\" />" +
            "<FieldRef Name=\"Title\" />" +
            "<FieldRef Name=\"VoterEmail\" />";            

            List<PollVote> resultList = new List<PollVote>();                        
            try
            {
                using (SPSite Site = new SPSite(listLocation))
                {
                    using (SPWeb web = Site.OpenWeb())
                    {
                        SPQuery query = new SPQuery();
                        query.ViewFields = ViewFields;                        
                        query.Query = strQuery;                        
                        
                        // The vote list is chosen by a name built from the poll ID, e.g. poll 12
                        // opens "Poll Votes-12"; if no list has that name, the indexer throws and
                        // an empty list is returned.
                        string voteListName = "Poll Votes-"+poll.ToString();

                        //Open exiting list from web
                        SPList voteList = web.Lists[voteListName];

                        //Query results
                        SPListItemCollection searchResults = voteList.GetItems(query);

                        PollVote obj;
                        foreach (SPListItem item in searchResults)
                        {
                            obj = new PollVote();

                            // An empty field reads as empty text, so every vote row is counted.
                            obj.Title= Convert.ToString(item["Title"]);
                            obj.AnswerPicked = Convert.ToString(item["AnswerPicked"]);
                            obj.IPAddress = Convert.ToString(item["VoterEmail"]);                        
                            resultList.Add(obj);
                        }                     
                    }
                }
            }
            catch (Exception)
            {
            }
            // Empty when the list is missing or has no rows. If the read fails part way, the rows
            // mapped before the failure are returned.
            return resultList;
        }
        #endregion

        #region Get Answer List
        /// <summary>
        /// Method to get answer for poll to be displayed. Multiple values.
        /// </summary>
        public List<PollAnswer> GetAnswer(int poll)
        {
            List<PollAnswer> answer = new List<PollAnswer>();
            #region Query Object
            // The poll ID is pasted into the query text as a Number value; the loop below also
            // filters on PollID, so only this poll's options are mapped.
            string strQuery = "<Query>" +
                                 "<OrderBy>" +
                                     "<FieldRef Name=\"DisplayOrder\"></FieldRef>" +
                                 "</OrderBy>" +
                                "<Where>" +
                                    "<Eq>" +
                                        "<FieldRef Name=\"PollID\" />" +
                                        "<Value Type=\"Number\">"+poll+"</Value>" +
                                    "</Eq>" +
                                "</Where>" +
                             "</Query>";
            #endregion

            #region Field reference
            string ViewFields = "<FieldRef Name=\"Title\" />" +
                                 "<FieldRef Name=\"DisplayOrder\" />" +
                                 "<FieldRef Name=\"ID\" />" +
                                 "<FieldRef Name=\"PollID\" />";
            #endregion

            //Getting config list to be used                              
            #region SPQuery Object
            
            try
            {
                using (SPSite Site = new SPSite(listLocation))
                {
                    using (SPWeb web = Site.OpenWeb())
                    {
                        SPQuery query = new SPQuery();
                        query.ViewFields = ViewFields;
                        query.Query = strQuery;

                        // Opens the list named by SPPollListAnswer, which only the two-argument
                        // constructor or the property sets.
                        SPList temp = web.Lists[SPPollListAnswer];
                        SPListItemCollection collection = temp.GetItems(query);

                        PollAnswer pollAnswer;
                        foreach (SPListItem listItem in collection)
                        {  
                            // Items with a different PollID are skipped; a null PollID reads as 0
                            // here.
                            if (poll.Equals(Convert.ToInt32(listItem["PollID"])))
                            {
                                pollAnswer = new PollAnswer();
                                pollAnswer.PollID=Convert.ToInt32(listItem["PollID"].ToString());
                                pollAnswer.ID=Convert.ToInt32(listItem["ID"].ToString());
                                // The Title is trimmed, and CalcResult compares this trimmed text
                                // with the stored AnswerPicked values.
                                pollAnswer.Answer=listItem["Title"].ToString().Trim();
                                // A blank DisplayOrder reads as 0.
                                pollAnswer.SortOrder=Convert.ToInt32(listItem["DisplayOrder"]);

                                answer.Add(pollAnswer);
                            }
                        }                       
                    }
                }
            }
            catch (Exception)
            {
            }
            #endregion

            // This method applies no sort of its own; CalcResult orders the options by SortOrder
            // itself.
            return answer;
        }
        #endregion

        #region Cal Result
        /// <summary> 
        /// VOTE LIST allow to calculate and process vote
        /// A list that calculate or process results
        /// </summary>
        /// <param name="poll"></param>
        /// <returns></returns>
        public List<ResultVote> CalcResult(int poll)
        {
            // GetResult reads "Poll Votes-" plus the poll ID, and GetAnswer reads the answer list,
            // so SPPollListAnswer must be set; both return empty lists on failure.
            List<PollVote> result = GetResult(poll);
            List<ResultVote> output = new List<ResultVote>();
            List<PollAnswer> numberOfAnswer = GetAnswer(poll);

            //change items sequence
            var answers = from p in numberOfAnswer
                                  orderby p.SortOrder
                                  select p.Answer;

            //get result sequence
            var answersContains = from i in result
                                  group i by i.AnswerPicked into g
                                  select new {Answer = g.Key, TotalAnswer = g.Count() };

            //exist answer on the vote list sequence
            var existAnswer = from j in result
                              select j.AnswerPicked;                                        
            // Votes are grouped by their exact AnswerPicked text, one entry per distinct answer.
            // E.g. options A, B, C with SortOrder 1, 2, 3 and votes A, A, C give A:2 and C:1.
            foreach (var item in answersContains)
            {
                output.Add(new ResultVote { Item = item.Answer, TotalCount = item.TotalAnswer });
            }

            // Options that no vote picked are added with a count of 0, so in the example B gets 0.
            // Except also removes repeated option texts.
            var absentAnswer = answers.Except(existAnswer);//answer on answer list must service before anything else
            foreach (var item in absentAnswer)
            {
                output.Add(new ResultVote { Item = item, TotalCount = 0 });
            }

            // Rebuilds the output in option order, giving A:2, B:0, C:1. A picked answer that
            // matches no current option text is left out. Two options with the same text both
            // point to the same ResultVote.
            var sorts = new List<ResultVote>();
            foreach(var k in answers)
            {
                // Items are unique in output and every option text is present, so Find always
                // returns an entry; == is ordinal and case-sensitive, like the grouping.
                var exists = output.Find(x => x.Item == k);
                sorts.Add(exists);
            }  

            // With no options the result is empty, even when votes exist.
            return sorts;
        }
        #endregion

        #region ViewPollEVoting
        /// <summary>
        /// Method to view polls
        /// </summary>
        /// <param name="pollID"></param>
        public PollMaster ViewPollByID(int pollID)
        {
            #region Query Object
            // ID is matched as a Counter value; the loop repeats the check, so only the item with
            // that ID is mapped.
            string strQuery = "<Query>" +
                                "<Where>" +
                                    "<And>" +
                                        "<IsNotNull>" +
                                            "<FieldRef Name=\"Title\" />" +
                                        "</IsNotNull>" +
                                        "<Eq>" +
                                            "<FieldRef Name=\"ID\" />" +
                                            "<Value Type='Counter'>"+pollID+"</Value>" +
                                        "</Eq>" +
                                    "</And>" +
                                "</Where>" +
                            "</Query>";
            #endregion

            #region Field reference
            string ViewFields = "<FieldRef Name=\"Title\" />" +
                                    "<FieldRef Name=\"Active\" />" +
                                    "<FieldRef Name=\"AnonsCanVote\" />" +
                                    "<FieldRef Name=\"Category\" />" +
                                    "<FieldRef Name=\"ExpiresOn\" />" +
                                    "<FieldRef Name=\"ID\" />" +
                                    "<FieldRef Name=\"SortOrder\" />" +
                                    "<FieldRef Name=\"MultipleChoice\" />" +
                                    "<FieldRef Name=\"Author\" />" +
                                    "<FieldRef Name=\"Created\" />" +
                                    "<FieldRef Name=\"Editor\" />" +
                                    "<FieldRef Name=\"Modified\" />";
            #endregion

            //Getting config list to be used                              
            #region SPQuery Object
            PollMaster results = new PollMaster();

            try
            {
                using (SPSite Site = new SPSite(listLocation))
                {
                    using (SPWeb web = Site.OpenWeb())
                    {
                        //Query use in asp.net
                        SPQuery query = new SPQuery();
                        query.ViewFields = ViewFields;
                        query.Query = strQuery;

                        SPList temp = web.Lists[SPPollList];
                        SPListItemCollection collection = temp.GetItems(query);
                        
                        foreach (SPListItem item in collection )
                        {
                            if (pollID.Equals(Convert.ToInt32(item["ID"]) ))
                            {                            
                            results.PollID  = Convert.ToInt32(item["ID"]); 
                            results.PollTitle = item["Title"].ToString();                            
                            results.ExpireOn = DateTime.Parse(item["ExpiresOn"].ToString());
                            // SortOrder is kept as text; a null value in this or any other mapped
                            // field throws, and the catch returns what was set so far.
                            results.SortOrder = item["SortOrder"].ToString();
                            results.IsActive = item["Active"].ToString();
                            results.AnonymousVote = item["AnonsCanVote"].ToString();
                            results.MultiChoice = item["MultipleChoice"].ToString();
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
            #endregion

            // If no item has that ID, or the read fails first, an unfilled PollMaster with PollID
            // 0 is returned.
            return results;
        }             
        #endregion

        #region ViewPollEVotingAll
        /// <summary>
        /// Method to view all polls
        /// </summary>    
        public List<PollMaster> ViewAllPoll()
        {
            #region Query Object
            // The query sorts by ExpiresOn descending and keeps items that have a Title; the Sort
            // at the end reorders the list anyway.
            string strQuery = "<OrderBy>" +
                                        "<FieldRef Name=\"ExpiresOn\" Ascending=\"False\"></FieldRef>" +
                                    "</OrderBy>" +
                                    "<Where>" +
                                        "<IsNotNull>" +
                                            "<FieldRef Name=\"Title\" />" +
                                        "</IsNotNull>" +
                                    "</Where>";
             #endregion

            #region Field reference
            string ViewFields = "<FieldRef Name=\"Title\" />" +
                                    "<FieldRef Name=\"Active\" />" +
                                    "<FieldRef Name=\"AnonsCanVote\" />" +
                                    "<FieldRef Name=\"Category\" />" +
                                    "<FieldRef Name=\"ExpiresOn\" />" +
                                    "<FieldRef Name=\"ID\" />" +
                                    "<FieldRef Name=\"SortOrder\" />" +
                                    "<FieldRef Name=\"MultipleChoice\" />" +
                                    "<FieldRef Name=\"Author\" />" +
                                    "<FieldRef Name=\"Created\" />" +
                                    "<FieldRef Name=\"Editor\" />" +
                                    "<FieldRef Name=\"Modified\" />"+ 
                                    "<FieldRef Name=\"PublishResult\" />";
            #endregion

            //Getting config list to be used                              
            #region SPQuery Object
            List<PollMaster> results = new List<PollMaster>();

            try
            {
                using (SPSite Site = new SPSite(listLocation))
                {
                    using (SPWeb web = Site.OpenWeb())
                    {
                        //Query use in asp.net
                        SPQuery query = new SPQuery();
                        query.ViewFields = ViewFields;
                        query.Query = strQuery;

                        SPList temp = web.Lists[SPPollList];
                        SPListItemCollection collection = temp.GetItems(query);

                        PollMaster obj;
                        // TrimStart removes only leading '#' characters from the Author and Editor
                        // values; the rest of the text is kept.
                        char[] trimremove= new char[1]{'#'};
                        string cbyUID,mbyUID;

                        foreach (SPListItem item in collection)
                        {
                            // Lists closed polls only when their results are published. A null
                            // PublishResult reads as unpublished.
                            if (string.Compare(item["Active"].ToString(),"No", true) == 0 && Convert.ToBoolean(item["PublishResult"]))
                            {
                                obj = new PollMaster();

                                obj.PollID = Convert.ToInt32(item["ID"]);
                                obj.PollTitle = item["Title"].ToString();
                                obj.ExpireOn = DateTime.Parse(item["ExpiresOn"].ToString());
                                obj.SortOrder = item["SortOrder"].ToString();
                                obj.IsActive = item["Active"].ToString();
                                obj.AnonymousVote = item["AnonsCanVote"].ToString();
                                obj.MultiChoice = item["MultipleChoice"].ToString();
                                obj.PublishResult = Convert.ToBoolean(item["PublishResult"]);
                                
                                //Retrieve createby user
                                cbyUID = item["Author"].ToString().TrimStart(trimremove);
                                mbyUID=item["Editor"].ToString().TrimStart(trimremove);
                                obj.CreatedBy = cbyUID;

                                // Created and Modified are parsed from their text form using the
                                // current culture.
                                obj.CreatedDate = DateTime.Parse(item["Created"].ToString());

                                //Modified user
                                obj.ModifiedBy = mbyUID; 
                                obj.ModifiedDate = DateTime.Parse(item["Modified"].ToString());

                                results.Add(obj);
                            }                           
                        }                
                    }
                }
            }
            catch (Exception)
            {
            }
            #endregion

            // DateComparerExpire decides the final order; List.Sort is not stable, so polls that
            // compare equal may swap places.
            if (results.Count != 0)
            {
                //Sorting order vice versa
                DateComparerExpire compareByExpire = new DateComparerExpire();
                results.Sort(compareByExpire);
            }                           
              // Empty on failure; a failure part way returns the polls mapped before it.
              return results;          
        }
        #endregion
    }

    /// <summary>
    /// One option of a poll, filled by GetAnswer and QueryAnswer.ViewPollAnswerByID; Answer holds
    /// the trimmed Title.
    /// </summary>
    [Serializable]
    public class PollAnswer
    {
        public int PollID { set; get; }
        public int ID { set; get; }
        public string Answer { set; get; }
        /// <summary>
        /// Holds the list's DisplayOrder value, which CalcResult sorts on.
        /// </summary>
        public int SortOrder { set; get; }
        public string CreatedBy { set; get; }
        public DateTime CreatedDate { set; get; }
        public string ModifiedBy { set; get; }
        public DateTime ModifiedDate { set; get; }
    }

    /// <summary>
    /// One vote row; PollID is not stored but derived from Title.
    /// </summary>
    public class PollVote
    {
        public int PollID
        {
            get
            {
                // Takes the text after the first '-': "Poll Votes-12" gives pos 10 and "12". With
                // no '-', pos is -1 and the whole Title is parsed. Non-numeric text throws
                // FormatException, and a null Title throws NullReferenceException.
                int pos = Title.IndexOf('-');
                string res = Title.Substring(pos + 1);
                return Convert.ToInt32(res);
            }
        }
        public int ID { set; get; }
        public string Title { set; get; }
        public string AnswerPicked { set; get; }
        public DateTime Created { set; get; }
        /// <summary>
        /// Filled from the vote list's VoterEmail column.
        /// </summary>
        public string IPAddress { set; get; }
        public string CreatedBy { set; get; }
    }

    /// <summary>
    /// Poll header read from the poll list; IsActive holds the Active choice text, e.g. Yes or No.
    /// </summary>
    public class PollMaster
    {
        public int PollID { set; get; }
        public string PollTitle { set; get; }
        public DateTime ExpireOn { set; get; }
        public string SortOrder { set; get; }
        public string IsActive { set; get; }
        public string AnonymousVote { set; get; }
        public string MultiChoice { set; get; }
        public string Category { set; get; }
        public string CreatedBy { set; get; }
        public DateTime CreatedDate { set; get; }
        public string ModifiedBy { set; get; }
        public DateTime ModifiedDate { set; get; }
        /// <summary>
        /// Set only by ViewAllPoll among the methods here.
        /// </summary>
        public bool PublishResult { set; get; }
    }
}
