/*
 * Handles the item description page's events: adding the selected micro-list entry to the cart,
 * going back, and switching the sub-list or micro-list selection. The cart path starts from
 * _Selected_MSID, joins through _DataSetNo_3, _DataSetNo_1, _DataSetNo_2 and _SubList, and hands
 * the result to UpdateDataInfoForCart, which stores it through the ISQLite service. The selection
 * handlers repaint every entry, mark the chosen one Navy and rebind the layout.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;
using FashionApp.Services;

namespace FashionApp.Views
{
    public partial class ItemDescription : ContentPage
    {
        private void btAddToCardDescription(object sender, EventArgs e)
        {
            ItemList _list = new ItemList();
            _list.MSID = _Selected_MSID;
            _list.DSID = _DataSetNo_3.Where(x => x.MSID == _Selected_MSID).FirstOrDefault().DSID;
            // SID must be read from _DataSetNo_3 here because the _DataSetNo_1 lookups below key
            // on _list.SID.
            _list.SID = _DataSetNo_3.Where(x => x.MSID == _Selected_MSID).FirstOrDefault().SID;
            _list.BCateID = 0;
            _list.SCateID = 0;
            _list.StockCode = _DataSetNo_1.Where(x => x.SID == _list.SID).FirstOrDefault().StockCode;
            _list.Name = _DataSetNo_1.Where(x => x.SID == _list.SID).FirstOrDefault().Name;
            _list.Price = _DataSetNo_3.Where(x => x.MSID == _Selected_MSID).FirstOrDefault().Price;
            // This lookup and the _DataSetNo_2 lookups key on the DSID taken from _DataSetNo_3
            // above, so this order must be kept.
            _list.Image = _SubList.Where(x => x.DSID == _list.DSID).FirstOrDefault().Image;
            _list.TypeName = _DataSetNo_1.Where(x => x.SID == _list.SID).FirstOrDefault().TypeName;
            _list.TypeNameValue = _DataSetNo_2.Where(x => x.DSID == _list.DSID).FirstOrDefault().TypeNameValue;
            _list.SubTypeName = _DataSetNo_2.Where(x => x.DSID == _list.DSID).FirstOrDefault().SubTypeName;
            _list.SubTypeNameValue = _DataSetNo_3.Where(x => x.MSID == _Selected_MSID).FirstOrDefault().SubTypeNameValue;
            UpdateDataInfoForCart(_list);
            // Reruns the micro-list selection logic for the same MSID after the cart write.
            ChangeData_By_MicroList_Selection(_Selected_MSID);
        }

        private void UpdateDataInfoForCart(ItemList _ItemInfo)
        {
            // Each add writes a quantity of 1, and the price is converted to decimal for the
            // table.
            CartTable _CartTable = new CartTable()
            {
                MSID = _ItemInfo.MSID,
                DSID = _ItemInfo.DSID,
                SID = _ItemInfo.SID,
                BCateID = _ItemInfo.BCateID,
                SCateID = _ItemInfo.SCateID,
                StockCode = _ItemInfo.StockCode,
                Name = _ItemInfo.Name,
                Price = Convert.ToDecimal(_ItemInfo.Price),
                Image = _ItemInfo.Image,
                Quantity = 1,
                TypeName = _ItemInfo.TypeName,
                TypeNameValue = _ItemInfo.TypeNameValue,
                SubTypeName = _ItemInfo.SubTypeName,
                SubTypeNameValue = _ItemInfo.SubTypeNameValue
            };
            // The ISQLite implementation decides whether this updates an existing row or inserts a
            // new one.
            DependencyService.Get<ISQLite>().UpdateOrInsertCartInfo(_CartTable);
        }

        private async void GoBack(object sender, EventArgs e)
        {
            try
            {
                await Navigation.PopAsync();
            }

            catch (Exception ee)
            {
                throw ee;
            }
        }

        private void SubList_Selected(object sender, EventArgs e)
        {
            var s = (StackLayout)sender;
            var SelectedSubList = (SubList)s.BindingContext;
            long _DSID = SelectedSubList.DSID;

            // Reloads the main and micro lists for the chosen DSID before the sub-list is
            // repainted.
            FillMainList(_DSID);
            FillMicroList(_DSID);

            // The lambda only has side effects, so ToList is needed to run the lazy Select and
            // reset every colour.
            _SubList.Select(c => {
                c._Color = "LightGray";
                return c;
            }).ToList();

            _SubList.Where(x => x.DSID == _DSID).First()._Color = "Navy";

            // The empty list is bound before _SubList so that the layout rebuilds its children
            // with the new colours.
            BindableLayout.SetItemsSource(lsSubList, new List<SubList>());
            BindableLayout.SetItemsSource(lsSubList, _SubList);
            return;
        }

        private void MicroList_Selected(object sender, EventArgs e)
        {
            var s = (StackLayout)sender;
            var SelectedSubList = (MicroList)s.BindingContext;
            long _MSID = SelectedSubList.MSID;

            _MicroList.Select(c => {
                c._Color = "Gray";
                return c;
            }).ToList();

            _MicroList.Where(x => x.MSID == _MSID).First()._Color = "Navy";

            // Runs after the colours are set and before the rebind, so the redrawn list shows the
            // new selection.
            ChangeData_By_MicroList_Selection(_MSID);

            BindableLayout.SetItemsSource(lsMicroList, new List<MicroList>());
            BindableLayout.SetItemsSource(lsMicroList, _MicroList);
            return;
        }
    }
}
