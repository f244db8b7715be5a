/// <summary>
/// Holds nineteen float body measurements and exposes them by position as well as by name, so
/// callers can loop over every field with one integer index. GetIndex and SetIndex share one order,
/// 0 for height through 18 for head, and they must be changed together when a field is added.
/// </summary>
public class StatureInfo
{
	public float height;
	public float weight;
	public float chest;
	public float waist;
	public float hip;
	public float shoulder;
	public float armup;
	public float armdown;
	public float legup;
	public float legdown;
	public float armlen;
	public float leguplen;
	public float legdownlen;
	public float bodylen;
	public float chestgap;
	public float chest_size;
	public float back_size;
	public float butt_size;
	public float head;

	/// <summary>
	/// An index outside 0–18 matches no case and returns 0 instead of throwing, so a stored zero
	/// cannot be told apart from a bad index.
	/// </summary>
	public float GetIndex(int i)
	{
		switch (i) {
		case 0:
			return height;
		case 1:
			return weight;
		case 2:
			return chest;
		case 3:
			return waist;
		case 4:
			return hip;
		case 5:
			return shoulder;
		case 6:
			return armup;
		case 7:
			return armdown;
		case 8:
			return legup;
		case 9:
			return legdown;
		case 10:
			return armlen;
		case 11:
			return leguplen;
		case 12:
			return legdownlen;
		case 13:
			return bodylen;
		case 14:
			return chestgap;
		case 15:
			return chest_size;
		case 16:
			return back_size;
		case 17:
			return butt_size;
		case 18:
			return head;
		}
		return 0;
	}

	/// <summary>
	/// Uses the same mapping as GetIndex: SetIndex(4, 90) writes hip, and GetIndex(4) then gives
	/// 90. An index outside 0–18 leaves every field unchanged.
	/// </summary>
	public void SetIndex(int i, float v)
	{
		switch (i) {
		case 0:
			height = v;
			break;
		case 1:
			weight = v;
			break;
		case 2:
			chest = v;
			break;
		case 3:
			waist = v;
			break;
		case 4:
			hip = v;
			break;
		case 5:
			shoulder = v;
			break;
		case 6:
			armup = v;
			break;
		case 7:
			armdown = v;
			break;
		case 8:
			legup = v;
			break;
		case 9:
			legdown = v;
			break;
		case 10:
			armlen = v;
			break;
		case 11:
			leguplen = v;
			break;
		case 12:
			legdownlen = v;
			break;
		case 13:
			bodylen = v;
			break;
		case 14:
			chestgap = v;
			break;
		case 15:
			chest_size = v;
			break;
		case 16:
			back_size = v;
			break;
		case 17:
			butt_size = v;
			break;
		case 18:
			head = v;
			break;
		}
	}
}

/// <summary>
/// The members carry explicit, non-contiguous values, so they must be matched by these listed
/// numbers rather than counted from zero.
/// </summary>
public enum eAsseccesoryType
{
	XiangLian = 1,
	ShouLian = 11,
	YouShouBao = 201,
	ZuoShouBao = 251,
	ErShi = 41,
	JieZhi = 51,
	YanJing = 91,
	Xiangji = 6,
}


public enum eClothType
{
	/// <summary>
	/// Because other is pinned to -1, Upper falls back to 0 and the later members count up to
	/// Accessories at 4.
	/// </summary>
	other = -1, 
	Upper,//上装 = 0,
	Under,//下装 = 1,
	Suit,//套装 =2,
	Shoe,//鞋 = 3,
	Accessories//饰品 = 4
}

public enum eModelType
{
	Female = 1,
	Male = 2
}

public enum eClothIsTop
{
	Down = 0,
	Top = 1
}

/// <summary>
/// The JSON "type" of an asset; 5 is the watch, phone and scarf kind that NotifyInitDone parents
/// under Clothes.
/// </summary>
public enum eAssetType
{
	Cloth = 0,
	Model = 1,
	Face = 2,
	Hair = 3,
	Nail = 4,
	Stage = 6
}

public enum eAutoSkinMeshType
{
	Body,
	BodyPlusUnder,
	BodyPlusUpper,
	BodyPlusUnderPlusUpper,
	BodyPlusHead
}

public enum eClothChangeType
{
	Add,
	Remove,
	Query,
	Failed
}

public enum eAssetLoadType
{
	url,
	imgurl
}

public enum eFaceUIMode
{
	SlideTween,
	Select
}
