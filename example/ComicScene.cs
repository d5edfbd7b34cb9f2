/*
 * Builds the comic scene: a main camera that receives no UI events, then a UI root holding a Comic
 * with two timed steps, a tweened page with its drawing, a tweened text box with a label, and a
 * Skip button that sends "Skip" to the root.
 */
using UnityEngine;

/// <summary>
/// The "comic" scene shown before world 1's first level: its pages and a skip button.
/// </summary>
public static class ComicScene
{
	public static void Build()
	{
		GameObject l_camera = Kit.Root("Camera");
		l_camera.tag = "MainCamera";
		l_camera.AddComponent<Camera>();
		// With an empty event mask the camera hits no layer; Host.Tap sends the tap messages
		// straight to the widget instead.
		l_camera.AddComponent<UICamera>().eventReceiverMask = 0;

		GameObject l_ui = Kit.UiRoot("Comic");
		Comic l_comic = l_ui.AddComponent<Comic>();
		l_comic._material = new Material();
		l_comic._colorTransitionSpeed = 1.0f;
		l_comic._steps = new ComicStep[]
		{
			new ComicStep { _color = Kit.Texture(), _time = 2.0f, _text = "comic-1", _textColor = Color.white },
			new ComicStep { _color = Kit.Texture(), _time = 2.0f, _text = "comic-2", _textColor = Color.white, _align = ComicStep.EAlign.Left }
		};
		GameObject l_page = Kit.Obj("Page", l_ui);
		Kit.Tween<TweenPosition>(l_page, 0.5f);
		Kit.Add<UITexture>(l_page, "Drawing");
		GameObject l_box = Kit.Obj("TextBox", l_ui);
		Kit.Tween<TweenPosition>(l_box, 0.3f);
		Kit.Label(l_box, "Text", "");
		l_comic._textBox = l_box.AddComponent<ComicTextBox>();
		Kit.Button(l_ui, "Skip", l_ui, "Skip");
		// The roots come alive only here, after every field is set, so Comic's Awake sees its
		// steps and text box.
		Kit.Wake();
	}
}
