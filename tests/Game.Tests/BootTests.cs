/*
 * Runs the startup path once: an inactive object carrying every manager and Bootstrap is switched
 * on, frames are stepped until the menu level loads, and the asserts check what the managers must
 * hold by then.
 */
using UnityEngine;
using Xunit;

public class BootTests : SceneTest
{
	[Fact]
	public void BootstrapPreparesTheManagersAndLoadsTheMenu()
	{
		GameObject boot = Inactive("Bootstrap", typeof(NetworkManager), typeof(DataManager), typeof(LocalizationManager),
			typeof(PlayHavenManager), typeof(VirtualGoodsManager), typeof(GloryManager), typeof(AssetBundleManager),
			typeof(GameSaveManager), typeof(QualityManager), typeof(Bootstrap));
		boot.active = true;

		// The 100-frame cap stops a boot that never reaches the menu from looping forever; the
		// Equal below then reports whichever level did load.
		for (int frame = 0; frame < 100 && Application.loadedLevelName != "menu"; frame++)
			Engine.Frame();

		Assert.Equal("menu", Application.loadedLevelName);
		Assert.True(DataManager.instance.IsReady);
		Assert.NotNull(VirtualGoodsManager.instance.FindGoodByName("health_kit"));
		Assert.NotNull(VirtualGoodsManager.instance.PurchaseFacilitator);
		Assert.NotNull(VirtualGoodsManager.instance.AnalyticsFacilitator);
		// The boot object outlives the level load; Bootstrap removes itself.
		Assert.True(boot);
		Assert.Null(boot.GetComponent<Bootstrap>());
	}
}
