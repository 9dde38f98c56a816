/*
 * Registers a build action for each scene name with Engine. Each action creates the scene's
 * objects, links them to each other and calls Assets.Fill for the fields still empty. Values
 * assigned before Fill survive it, since Fill sets only null fields. Lines after Fill adjust the
 * children Fill made. Engine starts scripts in the order their components were added, so creation
 * order here is Start order. Local and Coop vs IA share one builder.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds each named scene the way Unity loads it from its scene file: the objects, in the order
/// that gives their Start order, with the values the scene file holds.
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        // StartScene looks names up in this dictionary, so a scene loaded under an unregistered
        // name throws KeyNotFoundException. Calling Register again only overwrites the same
        // entries.
        Engine.RegisterScene("MainMenu", MainMenuScene);
        Engine.RegisterScene("DeckConst", DeckConst);
        Engine.RegisterScene("Local", Game);
        Engine.RegisterScene("Coop vs IA", Game);
        Engine.RegisterScene("Test", TestScene);
    }

    static T Make<T>(string name) where T : Component => new GameObject(name).AddComponent<T>();

    static void MainMenuScene()
    {
        var menu = Make<MainMenu>("MainMenu");
        // Fill runs first. The lines after it move and scale the transforms it created.
        Assets.Fill(menu);
        menu.ChargementIcone.localScale = new Vector3(30, 30, 1);
        menu.MainMenuUI.position = new Vector3(960, 540, 0);
        // The three sub-panels sit at x -660, to the left of the main panel at 960.
        foreach (var panel in new[] { menu.PlayUI, menu.ResearchGameUI, menu.SettingsUI }) panel.position = new Vector3(-660, 540, 0);
        menu.PresetSettings.AddOptions(new List<string> { "Very Low", "Low", "Medium", "High", "Very High", "Ultra" });
        menu.DisplaySettings.AddOptions(new List<string> { "Windowed", "Fullscreen", "Borderless" });
        // The listeners ignore the chosen index v.
        menu.PresetSettings.onValueChanged.AddListener(v => menu.ChangePresetQuality());
        menu.DisplaySettings.onValueChanged.AddListener(v => menu.ChangeScreen());
        // Fill parents both dropdowns to the menu itself. Moving them under SettingsUI makes them
        // hide whenever the settings panel is inactive.
        menu.PresetSettings.transform.SetParent(menu.SettingsUI);
        menu.DisplaySettings.transform.SetParent(menu.SettingsUI);
        var buttons = new (Transform panel, string[] names)[]
        {
            (menu.MainMenuUI, new[] { "PlayButton", "ResearchGameButton", "SettingsButton", "ExitButton" }),
            (menu.PlayUI, new[] { "LocalButton", "CoopVsIaButton", "DeckConstructorButton", "ReturnToMainMenuButton" }),
            (menu.ResearchGameUI, new[] { "ReturnToPlayButton" }),
            (menu.SettingsUI, new[] { "BackButton" }),
        };
        foreach (var (panel, names) in buttons)
        {
            for (int i = 0; i < names.Length; i++)
            {
                var button = Make<ButtonAnim>(names[i]).transform;
                button.SetParent(panel);
                // Buttons stack 100 apart. Index 0 sits at y 150, 1 at 50, 2 at -50 and 3 at -150.
                button.localPosition = new Vector3(0, 150 - 100 * i, 0);
            }
        }
    }

    static void DeckConst()
    {
        // The card lists object is created first, so its Start runs before the other scripts'
        // Start.
        Assets.ImportAllCards();
        var creation = Make<Creation>("Creation");
        var possessions = Make<CardInPossessions>("CardInPossessions");
        var link = Make<ManagerShopCreation>("ManagerShopCreation");
        var shop = Make<Shop>("Shop");
        var menuShop = Make<MenuShop>("MenuShop");
        Make<DeckConstMenu>("DeckConstMenu");
        link.theCardInPossessions = possessions;
        link.theCreation = creation;
        possessions.aCreation = creation;
        // Creation, Shop and CardInPossessions all talk through the one ManagerShopCreation.
        creation.theManagerShopCreation = shop.theManagerShopCreation = link;
        // Made before Fill, so Fill skips both fields, and NameDeck and allDecks point at one and
        // the same Dropdown.
        creation.NameDeck = creation.allDecks = (Dropdown)Assets.Child(creation, "allDecks", typeof(Dropdown));
        creation.allDecks.onValueChanged.AddListener(v => creation.LoadDeck());
        Assets.Fill(creation);
        // Fill creates GameObject children hidden, so the ones shown at start are switched on
        // here.
        creation.btNext.SetActive(true);
        Assets.Fill(shop);
        // Set before Fill so Fill leaves it alone. The camera is turned 90 degrees about y.
        menuShop.Cam = new GameObject("Camera").transform;
        menuShop.Cam.eulerAngles = new Vector3(0, 90, 0);
        Assets.Fill(menuShop);
        menuShop.BTLeft.SetActive(true);
        menuShop.BTRight.SetActive(true);
        menuShop.ChargementIcone.localScale = new Vector3(30, 30, 1);
    }

    // Local and Coop vs IA hold the same objects.
    static void Game()
    {
        Assets.ImportAllCards();
        var manager = Make<Manager>("Manager");
        Deck[] decks = { Make<Deck>("Deck1"), Make<Deck>("Deck2") };
        Board[] boards = { Make<Board>("Board1"), Make<Board>("Board2") };
        var cam = Make<Shake>("Camera");
        cam.transform.position = new Vector3(0, 7.5f, -6.5f);
        cam.transform.eulerAngles = new Vector3(60, 0, 0);
        var pause = Make<Pause>("Pause");
        Assets.Fill(pause);
        pause.ChargementIcone.localScale = new Vector3(30, 30, 1);

        manager.Decks = decks;
        manager.Boards = boards;
        manager.theCam = cam.transform;
        manager.TheCamShake = cam;
        // Set before Fill, like the references above, which Fill keeps because they are no longer
        // null.
        manager.canEndTurn = true;
        Assets.Fill(manager);
        manager.LoadDecksUi.SetActive(true);
        // Only indexes 0 and 1 get a listener.
        for (int x = 0; x < 2; x++) manager.PlayerDecks[x].onValueChanged.AddListener(v => manager.CheckDeck());

        for (int i = 0; i < 2; i++)
        {
            // Players are numbered 1 and 2. Index 1 - i pairs each deck and board with the other
            // side's (0 with 1).
            decks[i].OwnerDeck = boards[i].OwnerBoard = i + 1;
            decks[i].EnemyDeck = decks[1 - i];
            decks[i].TheBoard = boards[i];
            decks[i].TheManager = manager;
            // Both decks share the same two card assets, so cards.json must contain Tnt and
            // SnowBall.
            decks[i].AllScript = new[] { Assets.Cards["Tnt"], Assets.Cards["SnowBall"] };
            decks[i].AllPotionsScript = Assets.Cards.Values.OfType<BaseSpellPotion>().ToArray();
            Assets.Fill(decks[i]);
            // Under EndGame, the name is hidden and shown along with that panel.
            decks[i].namePlayer.transform.SetParent(decks[i].EndGame.transform);
            boards[i].MyDeck = decks[i];
            boards[i].EnemyBoard = boards[1 - i];
            // The backgrounds, in the order of Elements.
            typeof(Board).GetField("TerrainSprites", BindingFlags.Instance | BindingFlags.NonPublic)
                .SetValue(boards[i], System.Enum.GetNames(typeof(Elements)).Select(n => new Sprite(n)).ToArray());
            // CardPlaceTerrain is skipped, so Fill leaves it null.
            Assets.Fill(boards[i], "CardPlaceTerrain");
        }
        // The first deck starts with the turn.
        decks[0].MyTurn = true;
    }

    static void TestScene()
    {
        var test = Make<Test>("Test");
        test.ObjectSpell = Assets.Prefabs["ObjectSpellFlying"];
        Assets.Fill(test);
        // The spawn point and target are children that Fill creates, so they are placed after it.
        test.PositionSpawn.position = new Vector3(-3, 1, -3);
        test.Target.position = new Vector3(3, 0, 5);
    }
}
