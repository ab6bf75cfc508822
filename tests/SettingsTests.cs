/*
 * Writes settings under tags of saves.txt, boots again and checks that DataManager reads them
 * back. Quality and the texture-size mapping are tested the same way.
 */
using UnityEngine;
using Xunit;

public class SettingsTests : GameTest
{
	[Fact]
	public void SavedLanguageAndSoundAreReadAtStartAndALanguageChangeIsSaved()
	{
		Boot();
		string saves = DataManager.es2Settings.pcDataPath + "/saves.txt";
		ES2.Save("english", saves + "?tag=language");
		ES2.Save(false, saves + "?tag=soundOn");
		// The second Boot reads the values just saved.
		Boot();
		DataManager data = DataManager.GetInstance();
		Assert.Equal("english", data.getSavedLanguage());
		Assert.False(data.IsSoundOn());

		// From english the change goes to french, is saved, and leaves the sound setting alone.
		Assert.Equal("french", data.OnChangeLanguage().identifier);
		Boot();
		Assert.Equal("french", DataManager.GetInstance().getSavedLanguage());
		Assert.False(DataManager.GetInstance().IsSoundOn());
	}

	[Fact]
	public void QualityCyclesAndIsSavedAndTheTextureSizeMapsToAQuality()
	{
		Boot();
		string quality = DataManager.es2Settings.pcDataPath + "/saves.txt?tag=quality";
		// The first change gives FAST, and the saved value carries through a reboot, so the third
		// change gives HIGH.
		DataManager.GetInstance().changeQuality();
		Assert.Equal((int)QualityAppSettings.FAST, ES2.Load<int>(quality));
		DataManager.GetInstance().changeQuality();
		Boot();
		DataManager.GetInstance().changeQuality();
		Assert.Equal((int)QualityAppSettings.HIGH, ES2.Load<int>(quality));

		// Texture size to quality: 512 and 1024 give 0, 2048 gives 1, 4096 and 8192 give 2.
		int[,] expected = { { 512, 0 }, { 1024, 0 }, { 2048, 1 }, { 4096, 2 }, { 8192, 2 } };
		for (int i = 0; i < expected.GetLength(0); i++)
		{
			SystemInfo.maxTextureSize = expected[i, 0];
			Assert.Equal(expected[i, 1], DataManager.GetInstance().getAndroidOptimizedQuality());
		}
		// maxTextureSize is shared, so it is set back for later tests.
		SystemInfo.maxTextureSize = 4096;
	}
}
