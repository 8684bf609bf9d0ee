// The start's commands: runs frames of 1/30 s and does the device's part (NGUI's touch, the tilt, the screen).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// Runs one command line at a time against the running scenes, driving frames and standing in for
/// touches, tilt and the screen.
/// </summary>
public class Shell
{
	/// <summary>
	/// Thirty frames per second: "wait 1" runs 30 frames.
	/// </summary>
	public const float fFrameTime = 1f / 30f;
	private readonly TextWriter output;

	public Shell(TextWriter output)
	{
		this.output = output;
	}

	// 1行のコマンドを実行する。quit で false
	public bool Run(string line)
	{
		// Splitting drops repeated spaces; blank lines and lines starting with '#' do nothing and
		// keep the shell running.
		string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0 || words[0].StartsWith("#"))
		{
			return true;
		}
		switch (words[0])
		{
			case "tap":
				// The remaining words are joined back, so an object name containing spaces can be
				// tapped.
				Tap(string.Join(" ", words, 1, words.Length - 1));
				break;
			case "wait":
				// InvariantCulture makes "0.5" parse the same on any locale; a missing argument
				// throws IndexOutOfRangeException.
				Wait(float.Parse(words[1], CultureInfo.InvariantCulture));
				break;
			case "tilt":
				// GyroControl reads this value on every Update, so the tilt holds until the next
				// tilt command.
				Input.acceleration = new Vector3(float.Parse(words[1], CultureInfo.InvariantCulture), float.Parse(words[2], CultureInfo.InvariantCulture), 0f);
				break;
			case "show":
				output.Write(Show());
				break;
			case "prefs":
				output.Write(Prefs());
				break;
			case "quit":
				// Sends OnApplicationQuit to every root and descendant, inactive ones included,
				// since quit does not check activeSelf.
				foreach (GameObject go in Host.Roots)
				{
					quit(go.transform);
				}
				return false;
			default:
				output.WriteLine("unknown command: " + words[0]);
				break;
		}
		return true;
	}

	static void quit(Transform tf)
	{
		tf.gameObject.SendMessage("OnApplicationQuit", null, SendMessageOptions.DontRequireReceiver);
		for (int i = 0; i < tf.childCount; i++)
		{
			quit(tf.GetChild(i));
		}
	}

	public void Wait(float fSeconds)
	{
		// Seconds round to whole frames: 0.01 s is 0.3 frames and runs none, 1 s runs 30.
		for (int i = (int)Math.Round(fSeconds / fFrameTime); i > 0; i--)
		{
			Host.RunFrame(fFrameTime);
		}
	}

	// NGUIのタッチ：NAMEの場所で一番上（コライダーのオブジェクトのウィジェットのdepthが最大）の有効なBoxColliderに届く
	// （NAME自身は自分の場所を持つ）。動画広告の再生中は画面を覆うので、どこにも届かない
	public bool Tap(string name)
	{
		if (Advertisement.isShowing)
		{
			output.WriteLine(name + " can't be tapped: the video ad covers the screen");
			return false;
		}
		GameObject go = Find(name);
		if (!go)
		{
			output.WriteLine(name + " can't be tapped");
			return false;
		}
		Vector3 place = go.transform.position;
		// The named object is only the starting target if it has an enabled BoxCollider; topmost
		// replaces it only with a box of strictly higher depth.
		GameObject target = tappable(go) ? go : null;
		foreach (GameObject root in Host.Roots)
		{
			topmost(root.transform, place, ref target);
		}
		if (!target)
		{
			output.WriteLine(name + " can't be tapped");
			return false;
		}
		// A covered tap is still delivered, to the covering object, but Tap returns false.
		if (target != go)
		{
			output.WriteLine(name + " is covered by " + target.name.Replace("(Clone)", ""));
		}
		// One world unit is half the screen height in pixels: on a 640x1136 screen, a place at y
		// 0.93 gives 528, and the origin shift makes 1096.
		Vector3 pos = place * (Screen.height / 2f);
		Input.mousePosition = new Vector3(pos.x + Screen.width / 2f, pos.y + Screen.height / 2f, 0f);
		// Press down, press up, then click, in the order NGUI sends them for a tap.
		target.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
		target.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
		target.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
		return target == go;
	}

	static bool tappable(GameObject go)
	{
		BoxCollider collider = go.GetComponent<BoxCollider>();
		return collider && collider.enabled;
	}

	static int depth(GameObject go)
	{
		UIWidget widget = go.GetComponent<UIWidget>();
		// Objects without a widget rank below every widget, and two of them tie.
		return widget ? widget.depth : int.MinValue;
	}

	// 場所を覆う箱のうち、今の的より上のもの（同じ高さなら今の的のまま）
	static void topmost(Transform tf, Vector3 place, ref GameObject target)
	{
		// Returning here skips the whole subtree, so children of an inactive object are never hit.
		if (!tf.gameObject.activeSelf)
		{
			return;
		}
		if (tappable(tf.gameObject) && (!target || depth(tf.gameObject) > depth(target)))
		{
			Vector3 size = tf.GetComponent<BoxCollider>().size;
			Vector3 scale = tf.lossyScale;
			Vector3 centre = tf.position;
			// Only x and y are compared, with the collider's size scaled by lossyScale and halved
			// around the object's position.
			if (Math.Abs(place.x - centre.x) <= size.x * scale.x / 2f && Math.Abs(place.y - centre.y) <= size.y * scale.y / 2f)
			{
				target = tf.gameObject;
			}
		}
		for (int i = 0; i < tf.childCount; i++)
		{
			topmost(tf.GetChild(i), place, ref target);
		}
	}

	// 名前（"(Clone)" はあってもなくても）か "/" 区切りのパスで、生きているアクティブなオブジェクトを探す
	// （同じ名前がいくつもあればBoxColliderを持つものを選ぶ：SEの"MiddleBoss"より中ボス）
	public static GameObject Find(string path)
	{
		List<GameObject> found = new List<GameObject>();
		foreach (GameObject go in Host.Roots)
		{
			find(go.transform, path.Split('/'), found);
		}
		// An object with a BoxCollider wins over earlier matches without one; otherwise the first
		// match in tree order, or null.
		return found.Find(go => go.GetComponent<BoxCollider>()) ?? (found.Count > 0 ? found[0] : null);
	}

	static void find(Transform tf, string[] names, List<GameObject> found)
	{
		if (!tf.gameObject.activeSelf)
		{
			return;
		}
		// The first path segment can match at any depth; each later segment must be an active
		// direct child, so "HeaderBar/Button" finds Button only directly under a HeaderBar.
		if (matches(tf.gameObject.name, names[0]))
		{
			Transform target = tf;
			for (int i = 1; i < names.Length && target; i++)
			{
				target = child(target, names[i]);
			}
			if (target)
			{
				found.Add(target.gameObject);
			}
		}
		for (int i = 0; i < tf.childCount; i++)
		{
			find(tf.GetChild(i), names, found);
		}
	}

	static Transform child(Transform tf, string name)
	{
		for (int i = 0; i < tf.childCount; i++)
		{
			Transform c = tf.GetChild(i);
			if (c.gameObject.activeSelf && matches(c.gameObject.name, name))
			{
				return c;
			}
		}
		return null;
	}

	static bool matches(string objName, string name)
	{
		// "Item" matches "Item" and "Item(Clone)", but not "Item(Clone)(Clone)".
		return objName == name || objName == name + "(Clone)";
	}

	// 画面：アクティブなオブジェクトの木と、スプライト名、テキスト、1未満のアルファ、再生中の音
	public static string Show()
	{
		StringBuilder sb = new StringBuilder();
		foreach (GameObject go in Host.Roots)
		{
			show(sb, go.transform, 0);
		}
		return sb.ToString();
	}

	static void show(StringBuilder sb, Transform tf, int depth)
	{
		GameObject go = tf.gameObject;
		if (!go.activeSelf)
		{
			return;
		}
		// Two spaces of indent per tree level.
		sb.Append(' ', depth * 2).Append(go.name);
		UISprite sprite = go.GetComponent<UISprite>();
		if (sprite && !string.IsNullOrEmpty(sprite.spriteName))
		{
			sb.Append(" sprite=").Append(sprite.spriteName);
		}
		UILabel label = go.GetComponent<UILabel>();
		if (label)
		{
			// Newlines are escaped so each object stays on one output line.
			sb.Append(" text=\"").Append((label.text ?? "").Replace("\n", "\\n")).Append('"');
		}
		UIWidget widget = go.GetComponent<UIWidget>();
		if (widget && widget.alpha < 1f)
		{
			sb.Append(" alpha=").Append(widget.alpha.ToString("0.00", CultureInfo.InvariantCulture));
		}
		AudioSource audio = go.GetComponent<AudioSource>();
		if (audio && audio.isPlaying)
		{
			sb.Append(" playing");
		}
		Animation anim = go.GetComponent<Animation>();
		if (anim && anim.isPlaying)
		{
			sb.Append(" animation=").Append(anim.clipName);
		}
		sb.AppendLine();
		for (int i = 0; i < tf.childCount; i++)
		{
			show(sb, tf.GetChild(i), depth + 1);
		}
	}

	public static string Prefs()
	{
		StringBuilder sb = new StringBuilder();
		foreach (string key in Host.PrefsKeys())
		{
			// Keys come from Host; a key that PlayerPrefs no longer has prints with an empty
			// value.
			sb.Append(key).Append(" = ").AppendLine(PlayerPrefs.HasKey(key) ? Host.PrefsValue(key) : "");
		}
		return sb.ToString();
	}
}
