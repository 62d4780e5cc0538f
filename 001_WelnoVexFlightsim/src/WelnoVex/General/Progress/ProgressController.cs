namespace WelnoVex.General.Progress
{
    /// <summary>
    /// Keeps the progress of the running long operation: how many of its steps are done.
    /// </summary>
    public static class ProgressController
    {
        private static int total;
        private static int step;
        private static int count;
        private static bool running;

        /// <summary>
        /// Starts counting towards total steps; step is the percentage by which Percent moves.
        /// </summary>
        public static void Start(int total, int step)
        {
            ProgressController.total = total;
            ProgressController.step = step;
            count = 0;
            running = true;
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
            running = false;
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

        /// <summary>
        /// True between Start and End.
        /// </summary>
        public static bool Running
        {
            get { return running; }
        }

        /// <summary>
        /// The share of steps done in percent, rounded down to a multiple of the step given to
        /// Start; 100 when there are no steps.
        /// </summary>
        public static int Percent
        {
            get
            {
                if (total <= 0)
                {
                    return 100;
                }
                int percent = count * 100 / total;
                return step > 0 ? percent / step * step : percent;
            }
        }
    }
}
