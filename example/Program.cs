// Plays one short session as a player would and prints what the scripts did.
using System;
using System.Linq;
using Assets.Scripts.Obstacles;
using UnityEngine;

public static class Program {
    public static void Main() {
        Application.quitting += () => {
            Console.WriteLine("Quit");
            Environment.Exit(0);
        };
        Game.Load("Menu");
        Game.Run(1);
        Console.WriteLine($"Menu: camera aspect {Camera.main.aspect:0.00}");

        UnityEngine.Object.FindObjectsOfType<MainMenu>()[0].LoadLevel("Level 1");
        Game.Run(1);
        Print("Play");
        Game.Tap(new Vector2(1170, 540));
        Print("Tutorial tapped away");
        Game.Drag(Game.Shop[0], new Vector2(900, 400));
        Print("Gear bought");

        GameController.Instance.StartGame();
        Game.Run(20);
        Print("Started, a second later");

        // The stand-in moves nothing: the ball is put where it would come to rest.
        UnityEngine.Object.FindObjectsOfType<PlayerMovement>()[0].transform.position = new Vector3(6, -4);
        Game.Run(2);
        Print("Ball at rest in the goal");
        UnityEngine.Object.FindObjectsOfType<MainMenu>()[0].Exit();
    }

    static void Print(string step) {
        var pieces = UnityEngine.Object.FindObjectsOfType<IPlacable>().Select(p => $"{((Component)p).gameObject.name} (cost {p.GetCost()})");
        Console.WriteLine($"{step}: budget {GameController.Instance.BudgetText.text}; pieces placed: {string.Join(", ", pieces)}; won panel shown: {Game.WonPanel.activeSelf}");
    }
}
