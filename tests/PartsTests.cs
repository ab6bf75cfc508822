/*
 * Checks the smaller parts one at a time: music fades and sound playback, the number animator, the
 * frame counter, the JSON loader against a local HTTP server, low-device materials, the debug
 * click objects, quitting and drag feedback. Several tests build bare GameObjects with only the
 * components under test instead of booting the game, and most read results from the reports and
 * drawings that Host records.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

public class PartsTests : ChapterTest
{
	[Fact]
	public void SceneMusicFadesAndSoundsPlayByIdExceptWhileOff()
	{
		Boot();
		// After 3.5 s the theme is partway to its 0.6 target and the menu sound is about halfway.
		// One second later both reach 0.6 and 1.
		Host.Wait(3.5f);
		Assert.True(Reported("music Theme01_Loop"));
		AudioSource music = Find("MusicController").GetComponent<AudioSource>();
		Assert.InRange(music.volume, 0.2f, 0.4f);
		AudioSource menu = Find("SoundFade").GetComponent<AudioSource>();
		Assert.InRange(menu.volume, 0.3f, 0.7f);
		Host.Wait(1);
		Assert.Equal(0.6f, music.volume);
		Assert.Equal(1, menu.volume);

		// A disabled SoundManager reports nothing for the request, and once it is enabled again
		// the same call plays.
		SoundManager.instance.enabled = false;
		SoundManager.instance.playSound("wrong");
		Assert.False(Reported("sound wrong"));
		SoundManager.instance.enabled = true;
		SoundManager.instance.playSound("wrong");
		Assert.True(Reported("sound wrong"));

		GameObject effects = new GameObject("Effects");
		effects.AddComponent<AudioSource>();
		FxController fx = effects.AddComponent<FxController>();
		// Init runs after clipAudios is set. playMobSound looks the clip up by id, and it is
		// reported by the clip's own name.
		fx.clipAudios = new[] { new ClipAudio { id = "hit", audioClips = new[] { Resources.Load<AudioClip>("Sounds/crystal") } } };
		fx.Init();
		fx.playMobSound("hit", false);
		Assert.True(Reported("sound crystal"));

		Send("Chapter1", "clicked");
		Host.Wait(2);
		Assert.Equal("ChapterMenu", Application.loadedLevelName);
		// Leaving for the chapter menu fades the music to 0 within 1.1 s.
		Host.Wait(1.1f);
		Assert.Equal(0, music.volume);
	}

	[Fact]
	public void ACountUpFasterThanTheFramesStillEndsOnTime()
	{
		Boot();
		GameObject label = new GameObject("Count");
		label.AddComponent<UILabel>();
		NumberAnimator count = label.AddComponent<NumberAnimator>();
		// Counts from 0 to 100 over 0.5 s with the suffix "/5". At 0.6 s the final text must show
		// even if frames skipped steps.
		count.Init(0.5f, 0, 100, "/5");
		count.Play();
		Host.Wait(0.6f);
		Assert.Equal("100/5", label.GetComponent<UILabel>().text);
	}

	[Fact]
	public void TheFrameRateIsShownInItsColourBand()
	{
		StartChapter();
		Host.Wait(1);
		// At the host's frame rate the counter draws this text at 150,0 in green.
		Assert.Contains("label \"32.00 FPS\" at 150,0", Host.Drawn);
		Assert.Equal(Color.green, GUI.color);
	}

	[Fact]
	public void JsonIsFetchedFromALocalServerWrittenAndReadBackAndAnErrorGivesNothing()
	{
		// Port 0 gets a free port from the system, and the probe stops so that HttpListener can
		// bind it.
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		string url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
		probe.Stop();
		using (HttpListener server = new HttpListener())
		{
			server.Prefixes.Add(url);
			server.Start();
			Task serving = Task.Run(() =>
			{
				// It serves exactly the two requests below, so serving.Wait returns only after
				// both Fetch calls.
				for (int i = 0; i < 2; i++)
				{
					HttpListenerContext call = server.GetContext();
					byte[] body = Encoding.UTF8.GetBytes("{\"chapter\":1}");
					call.Response.StatusCode = call.Request.Url.AbsolutePath == "/data.json" ? 200 : 404;
					call.Response.OutputStream.Write(body, 0, body.Length);
					call.Response.Close();
				}
			});
			Assert.Equal("{\"chapter\":1}", JSonLoader.Fetch(url + "data.json", true));
			// The fetched body is written to disk with a trailing newline, and getJsonData reads
			// it back.
			Assert.Equal("{\"chapter\":1}" + Environment.NewLine, JSonLoader.getJsonData());
			File.WriteAllText(Application.dataPath + "/Resources/data.txt", "old");
			// A 404 returns an empty string and leaves the file written just before unchanged.
			Assert.Equal(string.Empty, JSonLoader.Fetch(url + "missing.json", true));
			Assert.Equal("old", JSonLoader.getJsonData());
			serving.Wait();
		}
		// The file lives under the data path, not the temporary home, so the test removes it
		// itself.
		File.Delete(Application.dataPath + "/Resources/data.txt");
	}

	[Fact]
	public void LowDeviceMaterialsAreSwappedOnlyWhenTheCountsMatch()
	{
		Material[] own = { new Material(), new Material() }, low = { new Material(), new Material() };
		// Equal counts swap the materials, while a low set of 1 against 2 keeps the renderer's
		// own; the skinned path swaps too.
		Assert.Same(low, Swap(false, own, low).materials);
		Assert.Same(own, Swap(false, own, new[] { new Material() }).materials);
		Assert.Same(low, Swap(true, own, low).materials);
	}

	static Renderer Swap(bool skinned, Material[] own, Material[] low)
	{
		GameObject mesh = new GameObject("Mesh");
		// The object stays inactive until the fields are set, so the swap that runs on activation
		// sees them.
		mesh.SetActive(false);
		Renderer renderer = skinned ? mesh.AddComponent<SkinnedMeshRenderer>() : mesh.AddComponent<Renderer>();
		renderer.materials = own;
		ChangeMaterialProperties swap = mesh.AddComponent<ChangeMaterialProperties>();
		swap.isSkinnedMesh = skinned;
		swap.lowDevicesMaterials = low;
		mesh.SetActive(true);
		return renderer;
	}

	[Fact]
	public void AClickOnKikooLogsAndOnTestReloadsTheChapter()
	{
		StartChapter();
		InputManager.enable(false);
		StringWriter log = new StringWriter();
		TextWriter error = Console.Error;
		// The kikoo click writes to Console.Error. The stream is restored in finally so later
		// output is not captured.
		Console.SetError(log);
		GameObject debug = DebugObject<kikoo>();
		try { Click(debug); }
		finally { Console.SetError(error); }
		Assert.Contains("kikoo", log.ToString());
		UnityEngine.Object.Destroy(debug);
		Host.Frame();

		InteractiveElement key = Element(12);
		GameObject test = DebugObject<Test>();
		// The click reloads the chapter, which destroys element 12 and rebuilds it as a new
		// object, still 20 elements in all.
		test.GetComponent<Test>().esc = (EscapeDataManager)UnityEngine.Object.FindObjectOfType(typeof(EscapeDataManager));
		Click(test);
		Assert.NotSame(key, Element(12));
		Assert.True(key == null);
		Assert.Equal(20, GameManager.instance.interactiveElements.Count);
	}

	static GameObject DebugObject<T>() where T : MonoBehaviour
	{
		GameObject debug = new GameObject(typeof(T).Name);
		debug.transform.position = new Vector3(4.5f, 2.5f, -1);
		// Click aims at the centre of the BoxCollider on the screen, so each debug object needs
		// one.
		debug.AddComponent<BoxCollider>();
		debug.AddComponent<T>();
		return debug;
	}

	[Fact]
	public void QuitEndsThePlayer()
	{
		Boot();
		Host.Wait(4);
		Send("Quit", "Quit");
		Assert.True(Host.QuitRequested);
		Assert.True(Reported("quit"));
	}

	[Fact]
	public void ADraggedItemShowsWhetherItMatches()
	{
		GameObject drag = new GameObject("Drag");
		UISprite sprite = drag.AddComponent<UISprite>();
		DragDropItem item = drag.AddComponent<DragDropItem>();
		// With no match the sprite is half transparent, and with a match it is opaque.
		item.MatchFound(false);
		Assert.Equal(0.5f, sprite.alpha);
		item.MatchFound(true);
		Assert.Equal(1, sprite.alpha);
	}
}
