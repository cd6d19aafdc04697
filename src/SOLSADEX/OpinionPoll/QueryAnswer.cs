/*
 * Maintains a poll's option items in the answer list at the site from the "listpoll" app setting,
 * and creates the poll's vote list when the first option is added. AddAnswer saves the option and
 * then calls CreateVoteList. That call makes "Poll Votes-" plus the poll ID from the custom list
 * template Poll_Vote_Template.stp, unless that list already exists. UpdateAnswer and DeleteAnswer
 * find an option by its item ID, and ViewPollAnswerByID reads a poll's options with their author
 * and edit details. The write methods report the outcome as a message string and turn any
 * exception into "Error: " followed by its message; the read method returns an empty list on
 * failure.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.SharePoint;
using System.Data;
using System.Web.Configuration;

namespace SOLSADEX.OpinionPoll
{
    /// <summary>
    /// Each method opens its own SPSite from listLocation and disposes it; SPPollList names the
    /// answer list that all of them use.
    /// </summary>
    public class QueryAnswer
    {
        //Global system scaling paramater will be use through out the process

        //This is the parameter use to call the webclient service
        private string spsite = null;

        //Configure UNC webserver list management 
        private string listLocation = WebConfigurationManager.AppSettings["listpoll"].ToString(); 

        //Set and get Global Parameter
        public string SPPollSite
        {
            set { spsite = value; }
            get { return spsite; }
        }

        public string SPPollList { set; get; }

        //Constructor already Initialize
        public QueryAnswer(string splist)
        {
            //Initialize All Paramater First for create poll
            spsite = SPPollSite;
            // SPPollList is the answer list that AddAnswer, UpdateAnswer, DeleteAnswer and
            // ViewPollAnswerByID open.
            SPPollList = splist;
        }

        /// <summary>
        /// Saves the option first, then makes sure the vote list exists. E.g. the first option for
        /// poll 3 creates "Poll Votes-3" and returns the longer message; later options for poll 3
        /// return "Option added successfully".
        /// </summary>
        public string AddAnswer(PollAnswer itemAdd)
        {
            try
            {
                using (SPSite Site = new SPSite(listLocation))
                {
                    using (SPWeb web = Site.OpenWeb())
                    {
                        //Configure site permission accessibility  
                        bool previousState = web.AllowUnsafeUpdates;
                        web.AllowUnsafeUpdates = true;

                        //Open exiting list from web
                        SPList tempConfig = web.Lists[SPPollList];

                        //Create a new list item
                        SPListItem item = tempConfig.Items.Add();

                        // The answer text is trimmed before saving; GetAnswer trims it again when
                        // reading.
                        item["PollID"] = itemAdd.PollID;
                        item["Title"] = itemAdd.Answer.Trim();
                        item["DisplayOrder"] = itemAdd.SortOrder;
                        item.Update();

                        string resultOutput=string.Empty;
                        // CreateVoteList throws when the template is missing. The option item is
                        // already saved by then, and the catch returns the error text.
                        if (CreateVoteList(itemAdd.PollID) == true)
                        {                           
                             resultOutput="Option added successfully and new vote list created";
                        }
                        else
                        {
                             resultOutput = "Option added successfully";
                        }

                        //Rollback permissions states
                        web.AllowUnsafeUpdates = previousState;

                        return resultOutput;
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures come back as text, "Error: " plus the exception message, never as a
                // thrown exception.
                return string.Format("{0}: {1}", "Error", ex.Message);                   
            }
        }
        /// <summary>
        /// Overwrites PollID, Title and DisplayOrder of the item whose ID is itemEdit.ID; if no
        /// item has that ID, GetItemById throws and the error text is returned.
        /// </summary>
        public string UpdateAnswer(PollAnswer itemEdit)
            
        {
            try
            {
                using (SPSite Site = new SPSite(listLocation))
                {
                    using (SPWeb web = Site.OpenWeb())
                    {
                        //Configure site permission accessibility  
                        bool previousState = web.AllowUnsafeUpdates;
                        web.AllowUnsafeUpdates = true;

                        //Config query parameter
                        SPQuery updateQuery = new SPQuery();
                        string ID = itemEdit.ID.ToString();
                        updateQuery.Query = "<Where><Eq><FieldRef Name='ID' /><Value Type='Counter'>"+itemEdit.ID+"</Value></Eq></Where>";

                        //Note: SPQuery not working to retrieve item id
                        //Use indirect method
                        SPList tempConfig = web.Lists[SPPollList];
                        SPListItem item = tempConfig.GetItemById(int.Parse(ID));
                      
                            item["PollID"] = itemEdit.PollID;
                            item["Title"] = itemEdit.Answer.Trim();
                            item["DisplayOrder"] = itemEdit.SortOrder;                        
                        item.Update();

                        //Rollback permissions states
                        web.AllowUnsafeUpdates = previousState;

                        return "Option successfully updated";
                    }
                }
            }
            catch (Exception ex)
            {
                return string.Format("{0}: {1}", "Error", ex.Message);
            }
        }
        /// <summary>
        /// Deletes the item with ID delID from the answer list only; vote rows in the poll's vote
        /// list are not touched. An unknown ID returns the error text.
        /// </summary>
        public string DeleteAnswer(int delID)
        {
            try
            {
                using (SPSite Site = new SPSite(listLocation))
                {
                    using (SPWeb web = Site.OpenWeb())
                    {
                        //Configure site permission accessibility  
                        bool previousState = web.AllowUnsafeUpdates;
                        web.AllowUnsafeUpdates = true;

                        //Config query parameter
                        SPQuery deleteQuery = new SPQuery();
                        string deleteID = delID.ToString();
                        deleteQuery.Query = "<Where><Eq><FieldRef Name='ID' /><Value Type='Counter'>" + deleteID + "</Value></Eq></Where>";

                        //Note: SPQuery not working to retrieve item id
                        //Use indirect method
                        SPList tempConfig = web.Lists[SPPollList];
                        SPListItem item = tempConfig.GetItemById(int.Parse(deleteID));
                            item.Delete();                            

                        //Rollback permissions states
                        web.AllowUnsafeUpdates = previousState;

                        return "Option deleted successfully";
                    }
                }
            }
            catch (Exception ex)
            {
                return string.Format("{0}: {1}", "Error", ex.Message);     
            }
        }

        //External querying
        #region Rule Management
        /// <summary>
        /// Method to view poll answer
        /// </summary>
        /// <param name="pollID"></param>
        public List<PollAnswer> ViewPollAnswerByID(int pollID)
        {
            #region Query Object

            string ID = pollID.ToString();
            // The loop checks PollID again, so only this poll's options are mapped.
            string strQuery = "<Query>" +
                                   "<Where>" +
                                       "<Eq>" +
                                           "<FieldRef Name=\"PollID\" />" +
                                           "<Value Type=\"Number\">"+ID+"</Value>" +
                                       "</Eq>" +
                                   "</Where>" +
                               "</Query>";
            #endregion

            #region Field reference
            string ViewFields = "<FieldRef Name=\"Title\" />" +
                                        "<FieldRef Name=\"Created\" />" +
                                        "<FieldRef Name=\"Author\" />" +
                                        "<FieldRef Name=\"DisplayOrder\" />" +
                                        "<FieldRef Name=\"Modified\" />" +
                                        "<FieldRef Name=\"Editor\" />" +
                                        "<FieldRef Name=\"ID\" />" +
                                        "<FieldRef Name=\"PollID\" />";
            #endregion

            //Getting config list to be used                              
            #region SPQuery Object
            List<PollAnswer> output = new List<PollAnswer>();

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

                        PollAnswer qobj;
                        // Only leading '#' characters are removed from the Author and Editor
                        // values.
                        char[] trimremove = new char[1] { '#' };
                        string cbyUID,mbyUID;

                        foreach (SPListItem item in collection)
                        {
                            if (pollID.Equals(Convert.ToInt32(item["PollID"])))
                            {
                                qobj = new PollAnswer();
                                qobj.PollID=Convert.ToInt32(item["PollID"].ToString());
                                qobj.ID= Convert.ToInt32(item["ID"].ToString());
                                qobj.Answer= item["Title"].ToString().Trim();
                                // A blank DisplayOrder reads as 0; Created and Modified are parsed
                                // using the current culture.
                                qobj.SortOrder=Convert.ToInt32(item["DisplayOrder"]);
                                //Retrieve createby user
                                qobj.CreatedDate=DateTime.Parse(item["Created"].ToString());
                                qobj.ModifiedDate = DateTime.Parse(item["Modified"].ToString());
                                cbyUID=item["Author"].ToString().TrimStart(trimremove);
                                mbyUID=item["Editor"].ToString().TrimStart(trimremove);

                                qobj.CreatedBy = cbyUID;
                                qobj.ModifiedBy=mbyUID;

                                output.Add(qobj);
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
            #endregion
            // Empty on failure; a failure part way returns the options mapped before it.
            return output;     
        }
        #endregion
   
        //Create Poll Automatic
        public bool CreateVoteList(int pollID)
        {
            // Returns true only when a new vote list was created, and false when it already
            // exists. There is no try here, so any failure, including the missing-template
            // exception, reaches the caller.
            bool result=false;
            
            //Config location list
            using (SPSite Site = new SPSite(listLocation))
            {
                using (SPWeb web = Site.OpenWeb())
                {
                    //Configure site permission accessibility  
                    bool previousState = web.AllowUnsafeUpdates;
                    web.AllowUnsafeUpdates = true;

                    string voteListName = "Poll Votes-" + pollID.ToString();
                    string nameTemplate = "Poll_Vote_Template.stp";

                    // Server Side Code - Get collection of available list templates. 
                    SPListTemplate ourCustomTemplate=null;// to retrieve list
                    // Looks through the site collection's custom list templates for one whose
                    // InternalName matches exactly, case included, and stops at the first match.
                    SPListTemplateCollection templates = web.Site.GetCustomListTemplates(web);
                        foreach (SPListTemplate template in templates)
                        {
                            if (template.InternalName.Equals(nameTemplate, StringComparison.Ordinal))
                            {
                                ourCustomTemplate = template; //initiate retrieve
                                break;
                            }
                        }

                    //check if existing
                    SPList existingList=web.Lists.TryGetList(voteListName);
                        // An existing vote list returns false before the template result is used.
                        if (existingList != null)
                        {
                            return false;
                        }
                        else
                        {
                            // Server Side Code - Create list on running the following code.
                            if (ourCustomTemplate != null)
                            {
                                // The name "Poll Votes-" plus the ID is what GetResult opens and
                                // what PollVote.PollID parses.
                                web.Lists.Add(voteListName, "Voting list for Poll ID "+pollID.ToString(), ourCustomTemplate);// to create list
                            }
                            else
                            {
                                throw new Exception("List template " + nameTemplate + " is not installed, so no vote list was created");
                            }

                            //Rollback permissions states
                            web.AllowUnsafeUpdates = previousState;

                            result = true;
                        }                                       
                }
            }
            return result;
        }
        
    }
}
