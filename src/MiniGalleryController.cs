using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The mini-game gallery: hands taps on its items and pack clicks on as the gallery messages.
/// </summary>
public class MiniGalleryController : MonoBehaviour
{
	/// <summary>
	/// A mini game is starting or running.
	/// </summary>
	public static bool isRunningItem;

	/// <summary>
	/// The packs are being scrolled.
	/// </summary>
	public static bool isMovingPack;

	private MiniItemController[] _items;

	private GameObject _activeItem;

	private int _packIndex;

	private TKTapRecognizer _tapRecognizer;

	private void Start()
	{
		_items = GetComponentsInChildren<MiniItemController>(includeInactive: true);
		Messenger.AddListener<int, int>("MiniOnClickPack", OnClickPack);
		_tapRecognizer = new TKTapRecognizer(1f, 30f);
		_tapRecognizer.gestureRecognizedEvent += delegate(TKTapRecognizer r)
		{
			OnTap(r.touchLocation());
		};
		TouchKit.addGestureRecognizer(_tapRecognizer);
		ShowPack(0);
		Messenger.Broadcast<int>("MiniOnSelectPack", 0);
	}

	/// <summary>
	/// Shows the items of the pack and hides the others; they stay active, so their listeners stay.
	/// </summary>
	private List<MiniItemController> ShowPack(int packIndex)
	{
		_packIndex = packIndex;
		List<MiniItemController> list = new List<MiniItemController>();
		foreach (MiniItemController item in _items)
		{
			foreach (Renderer renderer in item.GetComponentsInChildren<Renderer>(includeInactive: true))
			{
				renderer.enabled = item.packIndex == packIndex;
			}
			if (item.packIndex == packIndex)
			{
				list.Add(item);
			}
		}
		return list;
	}

	private void OnClickPack(int packIndex, int itemIndex)
	{
		List<MiniItemController> list = ShowPack(packIndex);
		if (itemIndex < list.Count)
		{
			_activeItem = list[itemIndex].gameObject;
			Messenger.Broadcast<GameObject>("MiniOnActiveItem", _activeItem);
		}
	}

	private void OnTap(Vector2 touchLocation)
	{
		if (isRunningItem || GlobalSingletonBehaviour<AppState>.Instance.IsShowUIView)
		{
			return;
		}
		Ray ray = Camera.main.ScreenPointToRay(touchLocation);
		RaycastHit hit;
		foreach (MiniItemController item in _items)
		{
			Collider collider = item.GetComponent<Collider>();
			if (item.packIndex == _packIndex && collider != null && collider.Raycast(ray, out hit, 1000f))
			{
				if (item.gameObject == _activeItem)
				{
					Messenger.Broadcast<GameObject>("MiniOnStartGame", _activeItem);
				}
				else
				{
					_activeItem = item.gameObject;
					Messenger.Broadcast<GameObject>("MiniOnActiveItem", _activeItem);
				}
				return;
			}
		}
	}

	private void OnDestroy()
	{
		if (Messenger.eventTable.ContainsKey("MiniOnClickPack"))
		{
			Messenger.RemoveListener<int, int>("MiniOnClickPack", OnClickPack);
		}
		TouchKit.removeGestureRecognizer(_tapRecognizer);
	}
}
