// Stand-in for ObjectListView (BrightIdeasSoftware), which no registry here serves: a ListView in
// virtual mode whose rows show, column by column, the property named by each column's AspectName.
// Only the members that the import window uses are here.
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace BrightIdeasSoftware
{
    public class OLVColumn : ColumnHeader
    {
        public string AspectName { get; set; }
        public bool FillsFreeSpace { get; set; }
        public int MinimumWidth { get; set; }
    }

    public class FastObjectListView : ListView, ISupportInitialize
    {
        readonly List<object> objects = new List<object>();

        public List<OLVColumn> AllColumns { get; } = new List<OLVColumn>();
        public Color HighlightBackgroundColor { get; set; }
        public Color HighlightForegroundColor { get; set; }

        public void AddObjects(ICollection modelObjects)
        {
            objects.AddRange(modelObjects.Cast<object>());
            VirtualListSize = objects.Count;
        }

        public void RefreshObject(object modelObject)
        {
            int index = objects.IndexOf(modelObject);
            if (index >= 0)
            {
                RedrawItems(index, index, false);
            }
        }

        protected override void OnRetrieveVirtualItem(RetrieveVirtualItemEventArgs e)
        {
            object row = objects[e.ItemIndex];
            e.Item = new ListViewItem(AllColumns.Select(c => (row.GetType().GetProperty(c.AspectName).GetValue(row) ?? "").ToString()).ToArray());
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }
}
