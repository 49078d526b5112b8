/*
 * A fully connected feed-forward network, tanh by default, trained by plain gradient descent on
 * squared error. FeedForward stores every layer's activations in Neuron, and BackPropagation reads
 * them to update weights and biases in place, so each training step must be a FeedForward followed
 * by BackPropagation with the target for that same input. Subclasses swap the activation and its
 * derivative, and the derivative takes the activation's output rather than its input. Mutate and
 * Clone support evolving copies, and Tester trains a small ReluNetwork on a synthetic task.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace NeuralNetworks
{
    [Serializable]
    public class NeuralNetwork
    {
        /// <summary>
        /// Shared by all instances and seeded with the current millisecond, so there are only 1000
        /// possible seeds.
        /// </summary>
        public static System.Random Rnd = new System.Random(DateTime.Now.Millisecond);

        /// <summary>
        /// Learning rates for weights and for biases.
        /// </summary>
        public float WLR = 0.05f;

        public float BLR = 0.01f;

        public float[][] Neuron { get; private set; }

        public float[][] Bias { get; private set; }

        /// <summary>
        /// Weights[i][j, k] joins neuron j of layer i to neuron k of layer i + 1.
        /// </summary>
        public float[][,] Weights { get; private set; }

        public NeuralNetwork(int[] layers)
        {
            Neuron = new float[layers.Length][];
            Bias = new float[layers.Length][];
            for (var i = 0; i < layers.Length; i++)
            {
                Neuron[i] = new float[layers[i]];
                Bias[i] = new float[layers[i]];
            }

            Weights = new float[Neuron.Length - 1][,];
            for (var i = 0; i < Weights.Length; i++)
            {
                Weights[i] = new float[Neuron[i].Length, Neuron[i + 1].Length];
                for (var j = 0; j < Neuron[i].Length; j++)
                {
                    for (var k = 0; k < Neuron[i + 1].Length; k++)
                    {
                        // Uniform in plus or minus sqrt(2 / fan-in): for a 4-neuron layer, about
                        // ±0.71.
                        Weights[i][j, k] = (float)((Rnd.NextDouble() * 2.0 - 1.0) *
                                                   Math.Sqrt(2f / Neuron[i].Length));
                    }
                }
            }
        }

        public float[] FeedForward(float[] Input)
        {
            // A shorter input is still copied and leaves the rest of layer 0 from the previous
            // call; a longer one makes CopyTo throw.
            if (Input.Length != Neuron[0].Length)
            {
                Console.WriteLine(" Warning!, input and first neuron layer do not match! N.lenght:" +
                                  Neuron[0].Length + " ilenght:" + Input.Length);
            }

            Input.CopyTo(Neuron[0], 0);
            for (var k = 1; k < Neuron.Length; k++)
            {
                for (var l = 0; l < Neuron[k].Length; l++)
                {
                    Neuron[k][l] = 0f;
                    for (var j = 0; j < Neuron[k - 1].Length; j++)
                    {
                        Neuron[k][l] += Neuron[k - 1][j] * Weights[k - 1][j, l];
                    }

                    // Layer 0 biases are never added here; only layers 1 onward use Bias.
                    Neuron[k][l] = ActivationFunction(Neuron[k][l] + Bias[k][l]);
                    if (float.IsNaN(Neuron[k][l]))
                    {
                        Console.WriteLine("Parameter reached NaN");
                        // Stops at the first NaN, leaving later neurons as they were.
                        return null;
                    }
                }
            }

            // A copy, so callers cannot change the activations BackPropagation relies on.
            return Neuron[Neuron.Length - 1].Clone() as float[];
        }

        public float BackPropagation(float[] desiredoutput)
        {
            var total_squared_error = 0f;
            var GlobalD = new float[Neuron.Length][];
            for (var i = 0; i < GlobalD.Length; i++)
            {
                GlobalD[i] = new float[Neuron[i].Length];
            }

            var yHat = Neuron[Neuron.Length - 1];
            for (var i = 0; i < yHat.Length; i++)
            {
                total_squared_error += (float)Math.Pow(desiredoutput[i] - yHat[i], 2.0);
                // Derivative of (d - y)² with respect to y.
                GlobalD[GlobalD.Length - 1][i] = -2f * (desiredoutput[i] - yHat[i]);
                Bias[GlobalD.Length - 1][i] -= GlobalD[GlobalD.Length - 1][i] * DerivativeAF(yHat[i]) * BLR;
            }

            // Weight bound 1e6^(1/L) for L layers: with 5 layers, about 15.85.
            var limit = (float)Math.Pow(1000000.0, 1f / Neuron.Length);
            for (var z = Weights.Length - 1; z >= 0; z--)
            {
                for (var j = 0; j < Neuron[z].Length; j++)
                {
                    var a = Neuron[z][j];
                    GlobalD[z][j] = 0f;
                    for (var i = 0; i < Neuron[z + 1].Length; i++)
                    {
                        var b = Neuron[z + 1][i];
                        var slope = DerivativeAF(b);
                        // a is the source activation and b the target's; the weight gradient is a
                        // times the slope at b times the target's delta.
                        var gradient = a * slope * GlobalD[z + 1][i];
                        // Accumulated with the weight before its update on the next line, so
                        // swapping these two statements would change the delta passed back.
                        GlobalD[z][j] += Weights[z][j, i] * slope * GlobalD[z + 1][i];
                        Weights[z][j, i] = MathG.Clamp(Weights[z][j, i] - gradient * WLR, -limit, limit);
                    }

                    Bias[z][j] -= GlobalD[z][j] * DerivativeAF(a) * BLR;
                }
            }

            // The error measured before this update.
            return total_squared_error;
        }

        public void SetWeights(float[][,] W)
        {
            // Shapes come from this network, so W must be at least as large; values are copied
            // element by element, and the two networks share no arrays.
            for (var i = 0; i < Weights.Length; i++)
            {
                for (var j = 0; j < Weights[i].GetLength(0); j++)
                {
                    for (var k = 0; k < Weights[i].GetLength(1); k++)
                    {
                        Weights[i][j, k] = W[i][j, k];
                    }
                }
            }
        }

        public void SetBias(float[][] B)
        {
            for (var i = 0; i < Neuron.Length; i++)
            {
                // Each row of B must be no longer than the matching Bias row, or CopyTo throws.
                B[i].CopyTo(Bias[i], 0);
            }
        }

        public void Mutate(float chanceperunit)
        {
            for (var i = 0; i < Weights.Length; i++)
            {
                for (var j = 0; j < Weights[i].GetLength(0); j++)
                {
                    for (var k = 0; k < Weights[i].GetLength(1); k++)
                    {
                        // chanceperunit is a percentage: with 5, each weight has a 5% chance to be
                        // scaled by a random factor in [-1.5, 1.5), which can flip its sign.
                        if (Rnd.NextDouble() * 100.0 < chanceperunit)
                        {
                            Weights[i][j, k] = (float)(Weights[i][j, k] * (Rnd.NextDouble() * 3.0 - 1.5));
                        }
                    }
                }
            }
        }

        public void Monitor(bool weights = true, bool bias = true, bool neurons = true)
        {
            Console.WriteLine("***************************************************");
            if (weights)
            {
                for (var i = 0; i < Neuron.Length - 1; i++)
                {
                    for (var j = 0; j < Neuron[i].Length; j++)
                    {
                        for (var k = 0; k < Neuron[i + 1].Length; k++)
                        {
                            // Indices are joined without separators, so i 0, j 1, k 2 prints as
                            // W012.
                            Console.Write("W" + i + j + k + " :" + Weights[i][j, k] + "  ");
                        }

                        Console.WriteLine();
                    }

                    Console.WriteLine();
                    Console.WriteLine();
                }

                Console.WriteLine();
            }

            Console.WriteLine();
            if (neurons)
            {
                for (var i = 0; i < Neuron.Length; i++)
                {
                    for (var j = 0; j < Neuron[i].Length; j++)
                    {
                        Console.Write("Neuron" + i + j + " :" + Neuron[i][j] + "  ");
                    }

                    Console.WriteLine();
                    Console.WriteLine();
                }

                Console.WriteLine();
            }

            if (bias)
            {
                for (var i = 0; i < Neuron.Length; i++)
                {
                    for (var j = 0; j < Neuron[i].Length; j++)
                    {
                        Console.Write("Bias" + i + j + " :" + Bias[i][j] + "  ");
                    }

                    Console.WriteLine();
                }

                Console.WriteLine();
            }

            Console.WriteLine("***************************************************");
        }

        public static void Tester(float highscore)
        {
            var neuralNetwork = new ReluNetwork(new int[5]
            {
                4,
                8,
                16,
                8,
                4
            });
            var score = 0;
            var round = 0;
            // Each round scores between 0 and 100, one point per sample where the output's pick
            // matches the input's.
            while (score < highscore)
            {
                round++;
                score = 0;
                for (var i = 0; i < 100; i++)
                {
                    var input = new float[4];

                    for (var j = 0; j < input.Length; j++)
                    {
                        input[j] = MathG.Random(-1f, 1f);
                    }

                    var output = neuralNetwork.FeedForward(input);
                    var expected = MathG.IndexOfOrder(input, 0);
                    var picked = MathG.IndexOfOrder(output, 0);
                    if (expected == picked)
                    {
                        score++;
                    }

                    // One-hot target at the input's index, trained right after the FeedForward on
                    // that input.
                    var target = new float[input.Length];
                    target[expected] = 1f;
                    neuralNetwork.BackPropagation(target);
                }

                Console.WriteLine(round + " Score :" + score);
            }
        }

        public NeuralNetwork Clone()
        {
            var layers = new int[Neuron.Length];
            for (var i = 0; i < layers.Length; i++)
            {
                layers[i] = Neuron[i].Length;
            }

            // The copy is a plain NeuralNetwork with the default rates and tanh, whatever this
            // instance's type; its random initial weights are then overwritten.
            var neuralNetwork = new NeuralNetwork(layers);
            neuralNetwork.SetWeights(Weights);
            neuralNetwork.SetBias(Bias);
            return neuralNetwork;
        }

        protected virtual float ActivationFunction(float x)
        {
            return (float)Math.Tanh(x);
        }

        protected virtual float DerivativeAF(float x)
        {
            // x is tanh's output y, and the derivative of tanh there is 1 - y².
            return 1f - x * x;
        }
    }
}
