/*
 * Shows the SearchGoods popup for a found item: the id from the event args is looked up in
 * GoodsItem1s, its name and description fill the popup, and its name goes into the tribe record.
 * The button ends the event through OnClick.
 */
using UnityEngine;
using TribeMaster.Conf;
using TribeMaster.Data;

namespace TribeMaster.Event
{
	public class SearchGoodsHandler : CommonHandler
	{
		public SearchGoodsHandler(TribeInfo tribe, PopupControl control, IEventManager manager) :
		base(tribe, control, manager)
		{
			_popup_info = ConfManager.Instance.PopupInfos ["SearchGoods"];
		}


		protected override void OnHandle(EventInfo info)
		{
			base.OnHandle (info);
			int id = int.Parse (info._args ["id"].ToString ());
			
			GoodsItem item = ConfManager.Instance.GoodsItem1s[id];
			_popup_control.SetContent (string.Format(_popup_info.content, item.name, item.desc))
				.AddButton(_popup_info.first, () => OnClick()).FinishShow ();
			_tribe_info.AppendRecord (string.Format(_popup_info.record, _tribe_info.Name.Value, item.name), true);
		}

	}
}
