using System;
using System.Threading.Tasks;
using Avalonia.Controls;
using Avalonia.Interactivity;
using Avalonia.Threading;

namespace Dorbevo
{
    // Shows a message while it runs a task, and the file a conversion is at (StatusInfo.CurrentFile), and closes when
    // the task ends. A cancellable wait sets the conversion's cancel flag (AppCore.IsCancelled) for the task to stop at.
    internal partial class winWait : Window
    {
        private readonly Func<Task> _work;
        private bool _finished;

        public winWait()
        {
            InitializeComponent();
        }

        public winWait(string message, string title, bool cancellable, Func<Task> work) : this()
        {
            Title = title.Length > 0 ? title : AppCore.CurrentProductName;
            lblMessage.Text = message;
            cmdCancel.IsVisible = cancellable;
            _work = work;
        }

        protected override async void OnOpened(EventArgs e)
        {
            base.OnOpened(e);
            if (Design.IsDesignMode)
                return;
            DispatcherTimer progress = new DispatcherTimer(TimeSpan.FromMilliseconds(100), DispatcherPriority.Background, (sender, args) => lblProgress.Text = StatusInfo.CurrentFile ?? "");
            progress.Start();
            try
            {
                await _work();
            }
            catch (Exception exception)
            {
                await MainUI.show_message_box_static_error_async(this, exception, "");
            }
            progress.Stop();
            _finished = true;
            Close();
        }

        protected override void OnClosing(WindowClosingEventArgs e)
        {
            base.OnClosing(e);
            if (!_finished)
            {
                e.Cancel = true;
                if (cmdCancel.IsVisible)
                    AppCore.IsCancelled = true;
            }
        }

        private void cmdCancel_Click(object? sender, RoutedEventArgs e)
        {
            AppCore.IsCancelled = true;
        }
    }
}
