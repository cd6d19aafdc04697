// Plain stand-in for SharePoint's date picker control, which can't be had outside SharePoint: a text box
// (Controls[0], ID "<ID>Date" so a validator can name it) and a calendar beside it whose pick fills the box.
using System;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Microsoft.SharePoint.WebControls
{
    public class DateTimeControl : Control
    {
        private readonly TextBox box = new TextBox();
        private readonly Calendar picker = new Calendar();

        public DateTimeControl()
        {
            Controls.Add(box);
            Controls.Add(picker);
            picker.SelectionChanged += delegate { box.Text = picker.SelectedDate.ToShortDateString(); };
            // Days before MinDate can't be picked.
            picker.DayRender += (sender, e) => e.Day.IsSelectable = e.Day.Date >= MinDate;
        }

        public override string ID
        {
            get { return base.ID; }
            set
            {
                base.ID = value;
                box.ID = value + "Date";
                picker.ID = value + "Picker";
            }
        }

        public bool IsRequiredField { get; set; }

        public DateTime MinDate
        {
            get { return (DateTime?)ViewState["MinDate"] ?? DateTime.MinValue; }
            set { ViewState["MinDate"] = value; }
        }

        public bool IsDateEmpty
        {
            get { return box.Text.Length == 0; }
        }

        public DateTime SelectedDate
        {
            get { return DateTime.Parse(box.Text); }
            set
            {
                box.Text = value.ToShortDateString();
                picker.SelectedDate = picker.VisibleDate = value.Date;
            }
        }

        public void ClearSelection()
        {
            box.Text = string.Empty;
            picker.SelectedDates.Clear();
        }
    }
}
