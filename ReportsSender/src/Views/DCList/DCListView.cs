using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Notification;
using TelnoVik.GARLENOR.LandaNex.Core.ViewDescriptors;
using TelnoVik.GARLENOR.ReportsSender.Data;

namespace TelnoVik.GARLENOR.ReportsSender.Views.DCList
{
    /// <summary>
    /// A list of docflows of the main window, those not in the archive or, if Archived, those in it. The views
    /// beside it follow its selection (Rebuilded) and the changes it takes from the root provider (DCsChanged, DCsRemoved).
    /// </summary>
    public class DCListView : UserControl, IDCDataProvider
    {
        public DCListView()
        {
            listView = new ListView {Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true, HideSelection = false, MultiSelect = false};
            listView.Columns.Add("Организация", 130);
            listView.Columns.Add("Тип", 60);
            listView.Columns.Add("Создан", 110);
            listView.Columns.Add("Состояние", 120);
            listView.SelectedIndexChanged += (sender, e) => Rebuilded?.Invoke(listView.SelectedItems.Cast<ListViewItem>().Select(item => (IDCViewDescriptor)item.Tag).ToList());
            Controls.Add(listView);
        }

        public event Action<IList<IDCViewDescriptor>, DCChangeInfo> DCsChanged;
        public event Action<IList<IDCViewDescriptor>> Rebuilded;
        public event Action<IList<IDCViewDescriptor>> DCsRemoved;

        public bool Archived { get; set; }

        /// <summary>
        /// The root provider may call from any thread; its changes are shown and handed on on the UI thread.
        /// </summary>
        public void Initialize([NotNull] IDCDataProvider rootDataProvider, [NotNull] IEnumerable<IDC> dcs)
        {
            foreach(var descriptor in DCViewDescriptorFactory.CreateList(dcs))
                Show(descriptor);
            rootDataProvider.DCsChanged += (descriptors, changeInfo) => BeginInvoke(new MethodInvoker(() =>
                {
                    foreach(var descriptor in descriptors)
                        Show(descriptor);
                    DCsChanged?.Invoke(descriptors, changeInfo);
                }));
            rootDataProvider.DCsRemoved += descriptors => BeginInvoke(new MethodInvoker(() =>
                {
                    foreach(var descriptor in descriptors)
                        listView.Items.RemoveByKey(descriptor.Id.ToString());
                    DCsRemoved?.Invoke(descriptors);
                }));
        }

        private void Show([NotNull] IDCViewDescriptor descriptor)
        {
            var key = descriptor.Id.ToString();
            if(descriptor.IsArchived != Archived)
            {
                listView.Items.RemoveByKey(key);
                return;
            }
            var item = listView.Items[key] ?? listView.Items.Add(new ListViewItem(new[] {"", "", "", ""}) {Name = key});
            item.Tag = descriptor;
            item.SubItems[0].Text = descriptor.OrganizationTitle;
            item.SubItems[1].Text = descriptor.DCType.ToString();
            item.SubItems[2].Text = descriptor.CreateTime.ToString("g");
            item.SubItems[3].Text = descriptor.DCUIStatus.ToString();
        }

        private readonly ListView listView;
    }
}
