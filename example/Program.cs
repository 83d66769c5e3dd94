// Plays one short session as a player would and prints what the scripts did.
using System;
using System.Linq;
using Assets.Scripts.Obstacles;
using UnityEngine;
using Object = UnityEngine.Object;

public static class Program {
    public static void Main() {
        Application.quitting += () => Environment.Exit(0);
        Game.Load("Menu");
        Game.Run(1);
        Console.WriteLine($"Menu: camera aspect {Camera.main.aspect:0.00}");
        Object.FindObjectsOfType<MainMenu>()[0].LoadLevel("Level 1");
        Game.Run(1);
        Print("Play");
        Game.Touch(new Vector2(1170, 540), TouchPhase.Began);
        Game.Run(1);
        Print("Tutorial tapped away");
        Game.Drag(Game.Shop[0], new Vector2(900, 400));
        Print("Gear bought");
        GameController.Instance.StartGame();
        Game.Run(20);
        Print("Started, a second later");
        // The stand-in moves nothing: the ball is put where it would come to rest.
        Object.FindObjectsOfType<PlayerMovement>()[0].transform.position = new Vector3(6, -4);
        Game.Run(2);
        Print("Ball at rest in the goal");
        Object.FindObjectsOfType<MainMenu>()[0].Exit();
    }

    static void Print(string step) {
        var pieces = Object.FindObjectsOfType<IPlacable>().Select(p => $"{((Component)p).gameObject.name} ({p.GetCost()})");
        Console.WriteLine($"{step}: budget {GameController.Instance.BudgetText.text}; placed: {string.Join(", ", pieces)}; won: {Game.WonPanel.activeSelf}");
    }
}
