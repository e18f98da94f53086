// Stands in for the selbevo DeviceRating package: a rating of this machine from its processors and memory.
using System;

namespace selbevo.DeviceRating
{
    public static class DeviceRating
    {
        const float MIN_SCORE = 1f;
        const float MAX_SCORE = 5f;
        // Each processor adds this much to the processor score (2 processors: 3.5).
        const float SCORE_PER_PROCESSOR = 1.25f;
        // Each gigabyte of memory adds this much to the memory score.
        const float SCORE_PER_GIGABYTE = 1f;
        const float BYTES_PER_GIGABYTE = 1024f * 1024f * 1024f;

        static readonly float processorScore = Clamp(MIN_SCORE + Environment.ProcessorCount * SCORE_PER_PROCESSOR);
        static readonly float memoryScore = Clamp(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / BYTES_PER_GIGABYTE * SCORE_PER_GIGABYTE);

        /// <summary>The processor score plus the memory score.</summary>
        public static float TotalScore
        {
            get { return processorScore + memoryScore; }
        }

        /// <summary>The mean of the two scores, from 1 to 5.</summary>
        public static float AverageScore
        {
            get { return TotalScore / 2f; }
        }

        static float Clamp(float score)
        {
            return Math.Clamp(score, MIN_SCORE, MAX_SCORE);
        }
    }
}
