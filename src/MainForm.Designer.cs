namespace DNPStack
{
    partial class MainForm
    {
        public MainForm()
        {
            InitializeComponent();
            // ---- start-up ----
            // ---- end start-up ----
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();

            // ---- view A: main window, menus, status strip, Messages, Change Events, Point Data, Trend, components ----


            // ---- end view A ----


            // ---- view B: Config, DNP3 Parameters, Master Station and Outstation grids ----


            // ---- end view B ----

        }

        #endregion
    }
}
