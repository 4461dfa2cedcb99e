using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Tests
{
    public class WorldTests
    {
        [Fact]
        public void SceneLoadingKeepsOneManagerAndDropsDevObjects()
        {
            var play = new Play("MiniIsland");
            Assert.False(Play.Find("DevCube").activeSelf);

            play.Run("call Portal LoadScene.TriggerLoadSceen", "frames 1");
            Assert.Equal("TurnBased", SceneManager.GetActiveScene().name);
            Assert.NotNull(Play.Find("GameManager"));

            play.Run("call ReturnPortal LoadScene.TriggerLoadSceen", "frames 2");
            Assert.Equal("MiniIsland", SceneManager.GetActiveScene().name);
            Assert.Single(GameObject.FindGameObjectsWithTag("GameManager"));
        }
    }
}
