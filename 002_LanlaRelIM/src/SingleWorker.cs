using System.ComponentModel;

namespace LanlaRel.IM
{
    /// <summary>
    /// Runs one BackgroundWorker at a time for a control whose workers fill the same fields. A run
    /// asked for while one is busy is remembered: the completed handler asks TakeAgain and then makes
    /// it again with the control's current state.
    /// </summary>
    class SingleWorker
    {
        private BackgroundWorker running;
        private bool again;

        public bool IsBusy
        {
            get { return running != null && running.IsBusy; }
        }

        public void Start(BackgroundWorker worker)
        {
            if (IsBusy)
            {
                again = true;
                return;
            }
            running = worker;
            worker.RunWorkerAsync();
        }

        public bool TakeAgain()
        {
            bool runAgain = again;
            again = false;
            return runAgain;
        }
    }
}
