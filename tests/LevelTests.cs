using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class LevelTests {
    [Fact]
    public void GameControllerShowsTheBudgetStartsAndRetries() {
        Game.Load("Level 1");
        var controller = GameController.Instance;
        controller.Budget = 750;
        Engine.Frame(Game.Step);
        Assert.Equal("750", controller.BudgetText.text);
        controller.StartGame();
        Assert.True(controller.Started);
        controller.Retry();
        Assert.Equal("Level 1", SceneManager.GetActiveScene().name);
        Assert.False(GameController.Instance.Started);
    }
}
