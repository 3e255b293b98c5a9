using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Trigger volume of the truck's container holding its goods (each a good with a rigidbody and a
/// collider, under this object). totleGoods counts the goods still inside; "GoodChange" is posted
/// whenever it changes.
/// </summary>
public class GoodTriger : MonoBehaviour
{
	public List<Rigidbody> goods = new List<Rigidbody>();

	public int totleGoods;

	private List<Rigidbody> goodsInside = new List<Rigidbody>();

	private void Awake()
	{
		// Every good starts in the container.
		for (int i = 0; i < goods.Count; i++)
		{
			if (goods[i] != null)
			{
				goodsInside.Add(goods[i]);
			}
		}
		totleGoods = goodsInside.Count;
	}

	private void OnTriggerEnter(Collider other)
	{
		Rigidbody good = other.attachedRigidbody;
		if (good != null && goods.Contains(good) && !goodsInside.Contains(good))
		{
			goodsInside.Add(good);
			FreshGoodsCount();
		}
	}

	private void OnTriggerExit(Collider other)
	{
		// Copies made by the conveyor are not in goods, so only the truck's own goods count.
		if (other.attachedRigidbody != null && goodsInside.Remove(other.attachedRigidbody))
		{
			FreshGoodsCount();
		}
	}

	private void FreshGoodsCount()
	{
		if (totleGoods != goodsInside.Count)
		{
			totleGoods = goodsInside.Count;
			NotificationCenter.DefaultCenter.PostNotification(this, "GoodChange");
		}
	}

	/// <summary>
	/// Tips the load: the goods get the slippery material and are let go, so they slide out.
	/// </summary>
	public void Dao(PhysicMaterial ice)
	{
		for (int i = 0; i < goods.Count; i++)
		{
			goods[i].GetComponent<Collider>().material = ice;
			goods[i].isKinematic = false;
		}
	}

	/// <summary>
	/// Detaches the goods from the truck, so they no longer move with it.
	/// </summary>
	public void FenLi()
	{
		for (int i = 0; i < goods.Count; i++)
		{
			goods[i].transform.parent = null;
		}
	}

	/// <summary>
	/// Shows the goods again.
	/// </summary>
	public void Show()
	{
		for (int i = 0; i < goods.Count; i++)
		{
			goods[i].gameObject.SetActive(true);
		}
	}
}
