// Plain stand-in for SharePoint's server object model, which can't be had outside a SharePoint farm.
// It holds only the members the poll calls. A site is one XML file, keeping its lists, their items and
// its custom list templates; no copy is kept between calls: every read loads the file and every change
// writes it back at once. CAML queries are not evaluated.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Microsoft.SharePoint
{
    public class SPSite : IDisposable
    {
        private readonly string path;

        /// <param name="url">path of the site file, relative to the application's base directory</param>
        public SPSite(string url)
        {
            path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, url);
            if (!File.Exists(path))
                throw new FileNotFoundException("The site " + url + " could not be found.", path);
        }

        public SPWeb OpenWeb()
        {
            return new SPWeb(this);
        }

        public SPListTemplateCollection GetCustomListTemplates(SPWeb web)
        {
            SPListTemplateCollection templates = new SPListTemplateCollection();
            templates.AddRange(Load().Root.Elements("ListTemplate").Select(t => new SPListTemplate(t)));
            return templates;
        }

        internal XDocument Load()
        {
            return XDocument.Load(path);
        }

        internal void Save(XDocument site)
        {
            site.Save(path);
        }

        /// <summary>
        /// Dispose does nothing in this stub, whereas SharePoint's SPSite.Dispose releases the
        /// resources the site object holds.
        /// </summary>
        public void Dispose()
        {
        }
    }

    public class SPWeb : IDisposable
    {
        internal SPWeb(SPSite site)
        {
            Site = site;
            Lists = new SPListCollection(site);
        }

        /// <summary>
        /// Setting this has no effect in this stub, whereas in SharePoint it lets updates go
        /// through on requests that carry no valid form digest.
        /// </summary>
        public bool AllowUnsafeUpdates { get; set; }

        public SPListCollection Lists { get; private set; }

        public SPSite Site { get; private set; }

        public void Dispose()
        {
        }
    }

    public class SPListCollection
    {
        private readonly SPSite site;

        internal SPListCollection(SPSite site)
        {
            this.site = site;
        }

        public SPList this[string title]
        {
            get
            {
                SPList list = TryGetList(title);
                if (list == null)
                    throw new ArgumentException("List '" + title + "' does not exist at this site.");
                return list;
            }
        }

        public SPList TryGetList(string title)
        {
            XElement list = site.Load().Root.Elements("List").FirstOrDefault(l => (string)l.Attribute("Title") == title);
            return list == null ? null : new SPList(site, (Guid)list.Attribute("ID"));
        }

        /// <summary>Makes an empty list with the template's fields.</summary>
        public Guid Add(string title, string description, SPListTemplate template)
        {
            // Nothing here stops a second list with a title already in use, whereas SharePoint
            // refuses a duplicate list title.
            Guid id = Guid.NewGuid();
            XDocument doc = site.Load();
            doc.Root.Add(new XElement("List", new XAttribute("ID", id), new XAttribute("Title", title),
                new XAttribute("Description", description), template.Fields));
            site.Save(doc);
            return id;
        }

        public void Delete(Guid id)
        {
            XDocument doc = site.Load();
            SPList.Find(doc, id).Remove();
            site.Save(doc);
        }
    }

    public class SPList
    {
        internal SPList(SPSite site, Guid id)
        {
            Site = site;
            ID = id;
        }

        internal SPSite Site { get; private set; }

        public Guid ID { get; private set; }

        public SPListItemCollection Items
        {
            get { return GetItems(null); }
        }

        /// <summary>Every item of the list with all its fields, in ID order; the query is not evaluated.</summary>
        public SPListItemCollection GetItems(SPQuery query)
        {
            return new SPListItemCollection(this, Find(Site.Load(), ID));
        }

        public SPListItem GetItemById(int id)
        {
            SPListItem item = Items.FirstOrDefault(i => Convert.ToInt32(i["ID"]) == id);
            if (item == null)
                throw new ArgumentException("Item does not exist. It may have been deleted by another user.");
            return item;
        }

        internal static XElement Find(XDocument site, Guid id)
        {
            XElement list = site.Root.Elements("List").FirstOrDefault(l => (Guid)l.Attribute("ID") == id);
            if (list == null)
                throw new ArgumentException("List does not exist. It may have been deleted by another user.");
            return list;
        }
    }

    public class SPListItemCollection : IEnumerable<SPListItem>
    {
        private readonly SPList list;
        private readonly XElement listAsRead;
        private readonly List<SPListItem> items;

        internal SPListItemCollection(SPList list, XElement listAsRead)
        {
            this.list = list;
            this.listAsRead = listAsRead;
            items = listAsRead.Elements("Item").Select(i => new SPListItem(list, listAsRead, i)).ToList();
        }

        /// <summary>A new item, saved to the list by its first Update.</summary>
        public SPListItem Add()
        {
            return new SPListItem(list, listAsRead, new XElement("Item"));
        }

        public IEnumerator<SPListItem> GetEnumerator()
        {
            return items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class SPListItem
    {
        private readonly SPList list;
        private readonly XElement listAsRead;
        private readonly XElement item;

        internal SPListItem(SPList list, XElement listAsRead, XElement item)
        {
            this.list = list;
            this.listAsRead = listAsRead;
            this.item = item;
        }

        /// <summary>A field's value as text; a field never set or set empty reads as the list's default for it, else null.</summary>
        public object this[string name]
        {
            // Every value comes back as a string here, whereas SharePoint returns typed values,
            // such as a DateTime for a date field or an int for the ID.
            get
            {
                XAttribute value = item.Attribute(name) ?? listAsRead.Elements("Field")
                    .Where(f => (string)f.Attribute("Name") == name).Select(f => f.Attribute("Default")).FirstOrDefault();
                return value == null ? null : value.Value;
            }
            set
            {
                string text = value is DateTime ? ((DateTime)value).ToString("s") : Convert.ToString(value, CultureInfo.InvariantCulture);
                item.SetAttributeValue(name, text.Length == 0 ? null : text);
            }
        }

        /// <summary>Saves the item; the first Update gives it its ID, Created and Author.</summary>
        public void Update()
        {
            XDocument site = list.Site.Load();
            XElement stored = SPList.Find(site, list.ID);
            string now = DateTime.Now.ToString("s");
            bool isNew = item.Attribute("ID") == null;
            if (isNew)
            {
                int id = (int?)stored.Attribute("NextID") ?? 1;
                stored.SetAttributeValue("NextID", id + 1);
                item.SetAttributeValue("ID", id);
                item.SetAttributeValue("Created", now);
                // Author and Editor hold the process's user name as plain text here, whereas
                // SharePoint stores a user lookup value in these fields.
                item.SetAttributeValue("Author", Environment.UserName);
            }
            item.SetAttributeValue("Modified", now);
            item.SetAttributeValue("Editor", Environment.UserName);

            if (isNew)
                stored.Add(new XElement(item));
            else
                Stored(stored).ReplaceWith(new XElement(item));
            list.Site.Save(site);
        }

        public void Delete()
        {
            XDocument site = list.Site.Load();
            Stored(SPList.Find(site, list.ID)).Remove();
            list.Site.Save(site);
        }

        private XElement Stored(XElement stored)
        {
            XElement old = stored.Elements("Item").FirstOrDefault(i => (string)i.Attribute("ID") == (string)item.Attribute("ID"));
            if (old == null)
                throw new ArgumentException("Item does not exist. It may have been deleted by another user.");
            return old;
        }
    }

    public class SPQuery
    {
        public string Query { get; set; }

        public string ViewFields { get; set; }
    }

    public class SPListTemplate
    {
        private readonly XElement template;

        internal SPListTemplate(XElement template)
        {
            this.template = template;
        }

        public string InternalName
        {
            get { return (string)template.Attribute("InternalName"); }
        }

        internal IEnumerable<XElement> Fields
        {
            get { return template.Elements("Field"); }
        }
    }

    public class SPListTemplateCollection : List<SPListTemplate>
    {
    }

    public static class SPSecurity
    {
        /// <summary>There is no other identity here: the code just runs.</summary>
        public static void RunWithElevatedPrivileges(Action code)
        {
            code();
        }
    }
}
