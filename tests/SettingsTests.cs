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
		Boot();
		DataManager data = DataManager.GetInstance();
		Assert.Equal("english", data.getSavedLanguage());
		Assert.False(data.IsSoundOn());

		Assert.Equal("french", data.OnChangeLanguage().identifier);
		Boot();
		Assert.Equal("french", DataManager.GetInstance().getSavedLanguage());
		Assert.True(DataManager.GetInstance().IsSoundOn() == false);
	}
}
