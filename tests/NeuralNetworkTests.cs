/*
 * Tests the NeuralNetwork class and the MathG helpers through their public calls. Training runs go
 * through Epoch, which does one pass over the four fixed input and target pairs, calling
 * FeedForward before BackPropagation for each pair. The first test checks a 1-1-1 chain's bias
 * updates by hand, then checks that training lowers the summed error. The other tests cover Clone,
 * Mutate, binary save and load, Tester's printed score, and the text and number codings.
 */
using System.IO;
using NeuralNetworks;
using Xunit;

public class NeuralNetworkTests
{
    private static readonly float[][] Inputs = { new[] { 0f, 0f }, new[] { 0f, 1f }, new[] { 1f, 0f }, new[] { 1f, 1f } };

    private static readonly float[][] Targets = { new[] { 0f }, new[] { -0.3f }, new[] { 0.5f }, new[] { 0.2f } };

    /// <summary>
    /// Returns the sum of the errors BackPropagation reports over the four pairs, so the same
    /// network's epochs can be compared.
    /// </summary>
    private static float Epoch(NeuralNetwork network)
    {
        var error = 0f;
        for (var i = 0; i < Inputs.Length; i++)
        {
            network.FeedForward(Inputs[i]);
            error += network.BackPropagation(Targets[i]);
        }

        return error;
    }

    [Fact]
    public void TrainingFollowsTheGradientAndLowersTheError()
    {
        // Each bias moves by the error's slope at its neuron's input, through tanh's slope.
        var chain = new NeuralNetwork(new[] { 1, 1, 1 });
        // The hand-set weights 1 and 2 make the expected slopes below computable.
        chain.SetWeights(new[] { new[,] { { 1f } }, new[,] { { 2f } } });
        var y = chain.FeedForward(new[] { 1f })[0];
        var h = chain.Neuron[1][0];
        chain.BackPropagation(new[] { 0f });
        // With target 0 this is the squared error's slope 2y times tanh's slope 1 - y².
        var slope = 2f * y * (1f - y * y);
        Assert.Equal(-slope * chain.BLR, chain.Bias[2][0], 6);
        Assert.Equal(-slope * 2f * (1f - h * h) * chain.BLR, chain.Bias[1][0], 6);

        var network = new NeuralNetwork(new[] { 2, 4, 1 });
        var first = Epoch(network);
        var last = first;
        for (var i = 0; i < 500; i++)
        {
            last = Epoch(network);
        }

        // The error must fall below a quarter of the first epoch's error after 500 further epochs.
        Assert.True(last < first / 4f, first + " -> " + last);
    }

    [Fact]
    public void TesterEndsOnReachingItsScore()
    {
        var output = new StringWriter();
        // Captures what Tester prints so that the score line can be checked.
        System.Console.SetOut(output);
        NeuralNetwork.Tester(5f);
        Assert.Contains(" Score :", output.ToString());
    }

    [Fact]
    public void CloneKeepsTheNetworkAndMutateChangesIt()
    {
        var network = new NeuralNetwork(new[] { 2, 3, 2 });
        network.FeedForward(Inputs[1]);
        network.BackPropagation(new[] { 1f, 0f });
        var clone = network.Clone();
        Assert.Equal(network.FeedForward(Inputs[3]), clone.FeedForward(Inputs[3]));
        Assert.Equal(network.Bias, clone.Bias);
        clone.Mutate(100f);
        Assert.NotEqual(network.Weights, clone.Weights);
    }

    [Fact]
    public void BinarySaveAndLoadGiveTheNetworkBack()
    {
        var path = Path.GetTempFileName();
        var network = new NeuralNetwork(new[] { 2, 3, 1 });
        MathG.BinarySave(path, network);
        var loaded = (NeuralNetwork)MathG.BinaryLoad(path);
        File.Delete(path);
        Assert.Equal(network.FeedForward(Inputs[3]), loaded.FeedForward(Inputs[3]));
        // Once the file is deleted, BinaryLoad must return null.
        Assert.Null(MathG.BinaryLoad(path));
    }

    [Fact]
    public void MathGCodesTextAndNumbers()
    {
        // The round trip lowercases the letters but keeps the punctuation.
        Assert.Equal("hello, world?!", MathG.MakeString(MathG.MakeBin("Hello, World?!")));
        Assert.Equal(1, MathG.IndexOfOrder(new[] { 0.1f, 0.9f, 0.5f }, 0));
        Assert.Equal(2, MathG.IndexOfOrder(new[] { 0.1f, 0.9f, 0.5f }, 1));
        // The bits come lowest first: 6 = 0·1 + 1·2 + 1·4.
        Assert.Equal(new[] { 0, 1, 1 }, MathG.IntToBin(6));
        Assert.Equal(6, MathG.BinToInt(MathG.IntToBin(6)));
        // The expected array reads 5's bits lowest first over four places, with 1 given as 1 and 0
        // as -1.
        Assert.Equal(new[] { 1f, -1f, 1f, -1f }, MathG.DecisionArray(5, 4));
        Assert.True(MathG.ticker(1f, 0.9f, out var time, 0.2f));
        // Passing the time returned by the first call back in makes ticker return false.
        Assert.False(MathG.ticker(1f, time, out time, 0.2f));
    }
}
