using UnityEngine;
using Xunit;

[Collection("engine")]
public class NguiTests
{
	public NguiTests() { Engine.Reset(); Engine.Echo = false; }

	static T Child<T>(GameObject parent, string name) where T : Component
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent.transform;
		return go.AddComponent<T>();
	}

	[Fact]
	public void MainMenuButtonsWaitForTheirTweenAndTheLogoTweensAfterItsDelay()
	{
		GameObject menu = new GameObject("main menu");
		menu.SetActive(false);
		UIAnchor logo = Child<UIAnchor>(menu, "logo");
		logo.gameObject.AddComponent<TweenColor>().enabled = false;
		TweenScale scale = logo.gameObject.AddComponent<TweenScale>();
		scale.enabled = false;
		scale.from = new Vector3(0.1f, 0.1f, 1f);
		scale.duration = 0.5f;
		UIButton play = Child<UIButton>(menu, "play");
		play.gameObject.AddComponent<BoxCollider>();
		TweenPosition move = play.gameObject.AddComponent<TweenPosition>();
		move.to = new Vector3(0f, -100f, 0f);
		move.duration = 0.5f;
		UIButton shop = Child<UIButton>(menu, "shop");
		shop.gameObject.AddComponent<BoxCollider>();
		GuiScreenMainMenu screen = menu.AddComponent<GuiScreenMainMenu>();
		screen._logoAnchor = logo;
		screen._playButton = play;
		screen._shopButton = shop;
		menu.SetActive(true);

		Assert.False(play.isEnabled);
		Engine.RunSeconds(0.3f);
		Assert.False(shop.isEnabled);
		Engine.RunSeconds(0.4f);
		Assert.True(play.isEnabled && shop.isEnabled);
		Assert.Equal(new Vector3(0f, -100f, 0f), play.transform.localPosition);

		screen.Activate();
		Engine.RunSeconds(0.4f);
		Assert.Equal(new Vector3(0.1f, 0.1f, 1f), logo.transform.localScale);
		Engine.RunSeconds(0.8f);
		Assert.Equal(Vector3.one, logo.transform.localScale);
		Assert.False(scale.enabled);
		Assert.Empty(Engine.Errors);
	}
}
