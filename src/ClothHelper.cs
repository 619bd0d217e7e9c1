using UnityEngine;

/// <summary>
/// ClothHelper
/// Dresses the Spine skeleton beside it: each part (ESlot.Part1 to Part3) shows the attachment of
/// one suit (ESkin.Pifu1 to Pifu9), and changing one part keeps the others. Start puts on the
/// outfit saved in M_GameData, so every new hero wears it.
/// </summary>
public class ClothHelper : MonoBehaviour
{
	private SkeletonRenderer m_Skeleton;

	void Start()
	{
		for (int i = 1; i < 4; i++)
		{
			LChangeSkinBaseOnDynamicSkin(ESkin.Null + M_GameData.GetInstance().GetUsedClothPartIndex(i), ESlot.Null + i);
		}
	}

	public void LChangeSkinBaseOnDynamicSkin(ESkin skin, ESlot slot)
	{
		if (m_Skeleton == null)
		{
			m_Skeleton = GetComponent<SkeletonRenderer>();
		}
		m_Skeleton.skeleton.SetAttachment(slot.ToString(), skin.ToString());
	}
}
