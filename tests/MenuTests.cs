/*
 * Walks the menu flow. A death moves the run to scene 3. Each Load method there shows its panel,
 * and the panel closed just before it must be hidden. StartGame returns to scene 2 with score,
 * death flag and level reset. In the arena, both Escape and the level-up button open the options,
 * whose ExitButton shows up as Host.QuitRequested.
 */
using UnityEngine;
using Xunit;

// Menus.
public class MenuTests
{
    [Fact]
    public void ButtonsShowAndHidePanelsStartANewGameAndQuit()
    {
        Game.Arena();
        GameControl game = GameControl.Instance;
        // Negative HP counts as death, and 0.1 s is enough for the switch to scene 3.
        MainCharacter.CURHP = -5;
        Game.Run(0.1f);
        Assert.Equal(3, Game.Scene);
        var menu = Game.Find<MainMenu>();

        menu.LoadOptionsMenu();
        Game.Run(0.04f);
        Assert.True(game.OptionsMenu.activeSelf);
        game.OptionsMenu.GetComponent<Options>().BackButton();
        menu.LoadStore();
        Game.Run(0.04f);
        Assert.False(game.OptionsMenu.activeSelf);
        Assert.True(game.StoreMenu.activeSelf);
        game.StoreMenu.GetComponent<Store>().BackButton();
        menu.LoadPurchaseC();
        Game.Run(0.04f);
        Assert.False(game.StoreMenu.activeSelf);
        Assert.True(game.PurchaseCoinsMenu.activeSelf);
        game.PurchaseCoinsMenu.GetComponent<PurchaseCoins>().BackButton();
        Game.Run(0.04f);
        Assert.False(game.PurchaseCoinsMenu.activeSelf);

        // The options panel is left open on purpose, so the checks below show that StartGame hides
        // it.
        menu.LoadOptionsMenu();
        menu.StartGame();
        Game.Run(0.1f);
        Assert.Equal(2, Game.Scene);
        Assert.False(game.OptionsMenu.activeSelf);
        Assert.Equal(0, MainCharacter.SCORE);
        Assert.False(MainCharacter.DEAD);
        Assert.Equal(1, LevelControl.CURLEVEL);

        // In the arena Esc and the level-up button open the options.
        Input.PressKey(KeyCode.Escape);
        Game.Run(0.04f);
        Assert.True(game.OptionsMenu.activeSelf);
        game.OptionsMenu.GetComponent<Options>().BackButton();
        Game.Run(0.04f);
        Game.Find<MainCharacter>().LevelUpButtonMethod();
        Game.Run(0.04f);
        Assert.True(game.OptionsMenu.activeSelf);

        game.OptionsMenu.GetComponent<Options>().ExitButton();
        Game.Run(0.04f);
        Assert.True(Host.QuitRequested);
    }
}
