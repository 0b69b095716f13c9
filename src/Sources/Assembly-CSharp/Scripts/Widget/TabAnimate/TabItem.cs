using UnityEngine;

// Which button message of a tab selects it.
public enum TabTrigger
{
	OnClick,
	OnPress
}

// One tab of a TabController; the controller numbers its TabItem children in order.
public class TabItem : MonoBehaviour
{
	[SerializeField]
	protected TabTrigger _trigger = TabTrigger.OnClick;
	protected TabController _tabController;
	protected int _tabIndex;
	protected bool _isSelected;

	internal void Bind(TabController tabController, int tabIndex)
	{
		_tabController = tabController;
		_tabIndex = tabIndex;
	}

	protected void OnClick()
	{
		if (_trigger == TabTrigger.OnClick) {
			_tabController.OnTabItemSelected(_tabIndex);
		}
	}

	protected void OnPress()
	{
		if (_trigger == TabTrigger.OnPress) {
			_tabController.OnTabItemSelected(_tabIndex);
		}
	}

	public virtual void Select(bool isSelect)
	{
		_isSelected = isSelect;
	}
}
