using UnityEngine;

// Refills the player's health, armor and stim kits on contact
public class LoserKit : MonoBehaviour
{
	private void OnTriggerEnter(Collider collider)
	{
		VirtualGoodsManager vm = VirtualGoodsManager.instance;
		// Nothing is given without a VirtualGoodsManager. Any collider entering triggers it, and
		// each entry gives 100 of every kit.
		if (vm != null)
		{
			// Medkit
			VirtualGoodsFramework.VirtualGood vg = vm.FindGoodByName("health_kit");
			vg.Give(100);
			// Armor kit
			vg = vm.FindGoodByName("armor_kit");
			vg.Give(100);
			// Stim kit
			vg = vm.FindGoodByName("stim_kit");
			vg.Give(100);
		}
	}
}
