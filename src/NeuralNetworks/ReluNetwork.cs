using System;

namespace NeuralNetworks
{
    [Serializable]
    public class ReluNetwork : NeuralNetwork
    {
        /// <summary>
        /// Slope for negative inputs, giving a leaky ReLU.
        /// </summary>
        public float alpha = 0.01f;

        public ReluNetwork(int[] Layers)
            : base(Layers)
        {
            WLR = 0.01f;
            // A rate of 0 leaves every bias at its starting value.
            BLR = 0f;
        }

        protected override float ActivationFunction(float x)
        {
            return Math.Max(x, alpha * x);
        }

        /// <summary>
        /// x is the activation output, which for positive alpha has the sign of the input.
        /// </summary>
        protected override float DerivativeAF(float x)
        {
            if (!(x < 0f))
            {
                return 1f;
            }

            return alpha;
        }
    }
}
