namespace WelnoVex.General.Progress
{
    /// <summary>
    /// Keeps the progress of the running long operation: how many of its steps are done.
    /// </summary>
    public static class ProgressController
    {
        private static int total;
        private static int count;

        /// <summary>
        /// Starts counting towards total steps; step is the percentage by which a display moves.
        /// </summary>
        public static void Start(int total, int step)
        {
            ProgressController.total = total;
            count = 0;
        }

        /// <summary>
        /// Counts one more step done.
        /// </summary>
        public static void Update()
        {
            count++;
        }

        /// <summary>
        /// Ends the operation; the count stays readable.
        /// </summary>
        public static void End()
        {
        }

        /// <summary>
        /// The number of steps the operation has.
        /// </summary>
        public static int Total
        {
            get { return total; }
        }

        /// <summary>
        /// The number of steps done.
        /// </summary>
        public static int Count
        {
            get { return count; }
        }
    }
}
