/*
 * Loads the menu scene, index 0, through Game and checks what it shows, what it saves to SSP.txt
 * and what it leaves in PlayerPrefs. It covers the first-start nickname popup, the options page's
 * rule on nickname length, the labels from the language file, the start into the connection scene,
 * the toast's timing and the popup's raycast filter. Each test gets a new data folder from
 * Game.Start, so SSP.txt exists at the start only when a nickname is passed.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class MenuTests
{
    [Fact]
    public void FirstStartSavesTheNicknameFromThePopup()
    {
        // With no nickname given, the data folder holds no SSP.txt, and the checks below expect
        // the menu to behave as on a first start.
        Game.Start(0);
        Assert.Contains("ToastPanel/text: Keine Files", Game.Show());
        // Saving the popup while its field is still empty writes no file, and the start button
        // then keeps the popup up instead of going on to the connection scene.
        Game.Run("click popup_save_button");
        Assert.False(File.Exists(Game.Save));
        Assert.DoesNotContain("Exception", Game.Run("click options_button", "click o_back_button", "click start_button"));
        Assert.True(Game.Active("NamePopUp"));
        Assert.False(Game.Active("PUN_PrepareConnection"));

        Game.Run("type popup_username_textfield Anna", "click popup_save_button");
        // Assert.Equal compares the whole text, so the file must hold exactly these two keys, in
        // this order.
        Assert.Equal("{\"Nickname\":\"Anna\",\"Language\":\"en\"}", File.ReadAllText(Game.Save));
        Assert.True(Game.Active("Main"));
        Assert.False(Game.Active("NamePopUp"));
    }

    [Fact]
    public void OptionsSaveANicknameOfTwoOrMoreCharacters()
    {
        Game.Start(0, "Anna");
        Game.Run("click options_button");
        Assert.Equal("Anna", Game.Text("o_username_textfield"));
        Assert.False(Game.Active("o_username_inputfield_placeholder"));

        // A one-character name leaves "Anna" in the file, and the two-character "Bo" replaces it,
        // so the limit lies between one and two characters.
        Game.Run("type o_username_textfield B", "click o_save_button");
        Assert.Contains("\"Anna\"", File.ReadAllText(Game.Save));
        Game.Run("type o_username_textfield Bo", "click o_save_button");
        Assert.Contains("\"Bo\"", File.ReadAllText(Game.Save));
        Assert.True(Game.Active("Main"));

        Game.Run("click options_button", "click o_back_button");
        Assert.True(Game.Active("Main"));
        // Escape on the options page returns to Main, as o_back_button does on the line above.
        Game.Run("click options_button", "key Escape");
        Assert.True(Game.Active("Main"));
        Game.Run("click credits_button");
        Assert.True(Game.Active("Credits"));
        Game.Run("key Escape");
        Assert.True(Game.Active("Main"));
        Assert.False(Game.Active("Credits"));
    }

    [Fact]
    public void LabelsComeFromTheLanguageFile()
    {
        Game.Start(0, "Anna");
        Menu menu = Object.FindObjectOfType<Menu>();
        Assert.Equal("Enter your nickname...", menu.PlaceholderField.text);
        Assert.Equal("Nickname", menu.UsernameField.text);
        Assert.Contains("start_button/label: Start", Game.Show());
        // FinishLoadingMenu on lr is already expected to be true once Game.Start has returned.
        Assert.True(menu.lr.FinishLoadingMenu);
    }

    [Fact]
    public void StartKeepsNicknameAndLanguageAndAsksForScene1()
    {
        Game.Start(0, "Anna");
        Game.Run("click start_button");
        Assert.Equal("Anna", PlayerPrefs.GetString("username"));
        Assert.Equal("en", PlayerPrefs.GetString("lang"));
        Assert.True(Game.Active("PUN_PrepareConnection"));
    }

    [Fact]
    public void ToastShowsForTwoSecondsAndScreenshotKeysShowPanels()
    {
        Game.Start(0);
        // The toast is still shown after 1.9 seconds and gone after 2.1, which puts its end
        // between the two.
        Game.Run("wait 1.9");
        Assert.Contains("ToastPanel/text: Keine Files", Game.Show());
        Game.Run("wait 0.2");
        Assert.DoesNotContain("ToastPanel", Game.Show());

        // A wait of 0.02 seconds is a single frame at the fixed Time.deltaTime.
        Game.Run("key I", "wait 0.02");
        Assert.Contains("MessagePanel/header: Gallo", Game.Show());
        Game.Run("key K", "wait 0.02");
        Assert.Contains("ToastPanel/text: Testtttttttttext", Game.Show());
    }

    [Fact]
    public void PopupSaveButtonTakesRaycastsOnlyWhileActiveInHierarchy()
    {
        Game.Start(0, "Anna");
        GameObject popup = Object.FindObjectOfType<Menu>().NamePopUp;
        // GetChild(1) is the popup's second child, the save button that gives this test its name;
        // its filter follows the popup's activeInHierarchy, so it turns false and true with the
        // parent's SetActive.
        IgnoreUiRaycastWhenInactive filter = popup.transform.GetChild(1).GetComponent<IgnoreUiRaycastWhenInactive>();
        Assert.False(filter.IsRaycastLocationValid(new Vector2(), null));
        popup.SetActive(true);
        Assert.True(filter.IsRaycastLocationValid(new Vector2(), null));
    }
}
