// Stand-in for DotSpatial.Data.FeatureList (DotSpatial is not served): the features of a feature set;
// adding or removing a feature adds or removes its row in the set's DataTable.
using System.Collections.ObjectModel;

namespace DotSpatial.Data
{
    public class FeatureList : Collection<IFeature>, IFeatureList
    {
        private readonly IFeatureSet _parent;

        public FeatureList(IFeatureSet parent)
        {
            _parent = parent;
        }

        protected override void InsertItem(int index, IFeature item)
        {
            base.InsertItem(index, item);
            Attach(item);
        }

        protected override void SetItem(int index, IFeature item)
        {
            Detach(this[index]);
            base.SetItem(index, item);
            Attach(item);
        }

        protected override void RemoveItem(int index)
        {
            Detach(this[index]);
            base.RemoveItem(index);
        }

        protected override void ClearItems()
        {
            foreach (var item in this) Detach(item);
            base.ClearItems();
        }

        private void Attach(IFeature item)
        {
            if (item == null || _parent == null) return;
            item.ParentFeatureSet = _parent;
            var table = _parent.DataTable;
            if (table == null) return;
            if (item.DataRow == null)
            {
                item.DataRow = table.NewRow();
            }
            if (item.DataRow.Table == table && item.DataRow.RowState == System.Data.DataRowState.Detached)
            {
                table.Rows.Add(item.DataRow);
            }
        }

        private void Detach(IFeature item)
        {
            if (item == null || _parent == null) return;
            var row = item.DataRow;
            if (row != null && row.Table == _parent.DataTable && row.RowState != System.Data.DataRowState.Detached)
            {
                _parent.DataTable.Rows.Remove(row);
            }
        }
    }
}
