using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// In-app purchases of characters through the store.
/// </summary>
public class MDIAP : MonoBehaviour {

	/// <summary>
	/// Stays empty until the store answers with the price.
	/// </summary>
	public string characterPrice = string.Empty;

	public void GetPriceInfo() {
		BillingStore.RequestPrice(price => characterPrice = price);
	}

	/// <summary>
	/// A paid purchase unlocks the character whose index ends the product id, e.g. "...character7".
	/// </summary>
	public void BuyCharacter(string productId) {
		BillingStore.Purchase(productId, paid => {
			if(paid) {
				int end = productId.Length;
				while(end > 0 && char.IsDigit(productId[end - 1])) {
					end--;
				}
				ObscuredPrefs.SetBool(productId.Substring(end), true);
				AppSettings.RefreshShop = true;
			}
		});
	}
}
