/*
 * Checks score upload and the leaderboard against a local ScoreServer. The server listens on the
 * port of the game's configured rank URL and writes its scores to a fresh temporary file. A flood
 * ending is saved to a slot and uploaded, and the tribe must then come back marked first in the
 * leaderboard.
 */
using System;
using System.IO;
using Example;
using Server;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ServerTests
{
    [Fact]
    public void UploadedScoreComesBackInTheLeaderboardOfItsMode()
    {
        Host host = Game.NewStory();
        string file = Path.Combine(Path.GetTempPath(), "tribemaster-tests", Guid.NewGuid().ToString("N") + ".json");
        using (new ScoreServer(new Uri(InfoControl.Instance.RankUrl).Port, file))
        {
            Game.FloodEnding(host);
            Game.Do(host, "EndingManager.OnDoSaveClick");
            Game.Do(host, "click 存入此位");
            Game.Do(host, "click 上传");
            Engine.Run(0.1f);
            Assert.Contains(": 上传成功。", host.Show());

            Game.Do(host, "EndingManager.OnRankClick");
            Engine.Run(0.1f);
            string screen = host.Show();
            Assert.Contains("RankItem/Name: 石部", screen);
            Assert.Contains("[marked] 1 石部", screen);
        }
        // The file is read after the using block has disposed the server, and it must hold the
        // uploaded tribe name.
        Assert.Contains("\"name\":\"石\"", File.ReadAllText(file));
    }
}
