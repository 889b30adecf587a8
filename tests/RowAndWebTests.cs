/*
 * Checks that a score row fills its rank, name, score and date fields and logs missing data, and
 * that awaiting a UnityWebRequest yields the finished request. The web test runs against a local
 * HTTP listener started by Serve.
 */
using System.Globalization;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.Networking;
using Xunit;

public class RowAndWebTests : GameTest
{
    [Fact]
    public void RowShowsRankNameScoreAndDate()
    {
        // Invariant culture fixes the formats the assertions expect: a comma for thousands and
        // month/day/year for dates.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Transform list = Scenes.Canvas("List");
        Scenes.UI("First", list);
        Scenes.UI("Second", list);
        // The row is the third child of the list, after First and Second, so its rank shows as #3.
        Transform row = Scenes.UI("Row", list).transform;
        ScoreEntryUI entry = Scenes.Set(row.gameObject.AddComponent<ScoreEntryUI>(), "rankText", Scenes.Text("Rank", row, ""),
            "playerNameText", Scenes.Text("Player", row, ""), "scoreText", Scenes.Text("Score", row, ""), "dateText", Scenes.Text("Date", row, ""));
        Add<ScoreEntryUI>("Empty");
        Engine.Step(0f);
        entry.SetScore(new Score { player_name = "Ada", score = 1234567, timestamp = "2026-03-05 14:07:00" });
        Assert.Equal(new[] { "#3", "Ada", "1,234,567", "03/05/2026 14:07" }, new[] { Text("Rank"), Text("Player"), Text("Score"), Text("Date") });
        // A timestamp that cannot be parsed as a date is shown as it is.
        entry.SetScore(new Score { timestamp = "last night" });
        Assert.Equal("last night", Text("Date"));
        entry.SetScore(null);
        Assert.Contains("Received null score on Row", Errors.ToString());
        Assert.Contains("rankText is not assigned on Empty", Errors.ToString());
    }

    // A listener on this machine that answers each GET with "jackpot"
    private static string Serve()
    {
        // Binding port 0 lets the system pick a free port, which is read and released so
        // HttpListener can take it.
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        string url = $"http://127.0.0.1:{((IPEndPoint)probe.LocalEndpoint).Port}/";
        probe.Stop();
        HttpListener listener = new HttpListener();
        listener.Prefixes.Add(url);
        listener.Start();
        // The loop answers requests in the background for the rest of the run.
        Task.Run(async () =>
        {
            while (true)
            {
                HttpListenerContext context = await listener.GetContextAsync();
                context.Response.OutputStream.Write(Encoding.UTF8.GetBytes("jackpot"));
                context.Response.Close();
            }
        });
        return url;
    }

    [Fact]
    public async Task AwaitGivesTheFinishedRequestAlsoWhenItFinishedFirst()
    {
        string url = Serve();
        UnityWebRequest request = UnityWebRequest.Get(url);
        UnityWebRequest finished = await request.SendWebRequest();
        Assert.Same(request, finished);
        Assert.Equal("jackpot", finished.downloadHandler.text);

        // Waiting until the operation is done before awaiting checks the case where the request
        // finished before the await began.
        UnityWebRequestAsyncOperation operation = UnityWebRequest.Get(url).SendWebRequest();
        while (!operation.isDone)
        {
            await Task.Delay(10);
        }
        Assert.Equal("jackpot", (await operation).downloadHandler.text);
    }
}
