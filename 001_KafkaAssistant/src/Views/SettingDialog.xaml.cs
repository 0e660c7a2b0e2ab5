/*
 * Settings dialog that shows the licensed user's email or a free-user label, mirrors the saved
 * language in two checkboxes, and runs two background workers. One worker sends the entered code
 * and a machine identifier to the server to activate or deactivate, then verifies and stores the
 * returned user. The other fetches the server's latest version and compares it with the running
 * one. Command handlers start the workers, and the CanExecute handlers disable activation while a
 * request is running. Results come back on the UI thread in the RunWorkerCompleted handlers, which
 * show message boxes or set the update notice.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Security.Cryptography;
using System.Text.Json;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using KafkaAssistant.Dto;
using KafkaAssistant.Properties;
using KafkaAssistant.Utils;
using KafkaAssistant.ViewModels;

namespace KafkaAssistant.Views
{
    /// <summary>
    /// SettingDialog.xaml 的交互逻辑
    /// </summary>
    public partial class SettingDialog : Window
    {
        public const string JWT_SECRET_KEY = "YOUR_JWT_SECRET_KEY";

        public static readonly string JWT_SECRET_KEY_ = "YOUR_JWT_SECRET_KEY_2";

        /// <summary>
        /// Taken from the DataContext set up by InitializeComponent; every handler reads and writes
        /// the dialog's state through it, so it must be assigned before InitLanguage runs.
        /// </summary>
        private readonly SettingModel _settingModel;

        /// <summary>
        /// Shared by activate and deactivate; the bool passed to RunWorkerAsync chooses which
        /// request DoWork sends.
        /// </summary>
        private readonly BackgroundWorker _bgActivateBackgroundWorker;
        private readonly BackgroundWorker _bgCheckUpdateBackgroundWorker;

        /// <summary>
        /// Shown in place of an email when no user is stored and after a deactivation; the wording
        /// depends on App.AppStore.
        /// </summary>
        public static string FreeUser
        {
            get
            {
                return App.AppStore ? "AppStore User" : "Free User";
            }
        }

        public SettingDialog()
        {
            InitializeComponent();

            _settingModel = (SettingModel)DataContext;

            InitLanguage();

            _bgActivateBackgroundWorker = new BackgroundWorker() { WorkerSupportsCancellation = true };
            _bgActivateBackgroundWorker.DoWork += bgActivateBackgroundWorker_DoWork;
            _bgActivateBackgroundWorker.RunWorkerCompleted += bgActivateBackgroundWorker_RunWorkCompleted;

            _bgCheckUpdateBackgroundWorker = new BackgroundWorker() { WorkerSupportsCancellation = true };
            _bgCheckUpdateBackgroundWorker.DoWork += bgCheckUpdateBackgroundWorker_DoWork;
            _bgCheckUpdateBackgroundWorker.RunWorkerCompleted += bgCheckUpdateBackgroundWorker_RunWorkCompleted;

            // With no stored user the null-conditional yields null, so the check below swaps in
            // the FreeUser label.
            _settingModel.Email = User.GetUser()?.email;
            if (string.IsNullOrEmpty(_settingModel.Email))
            {
                _settingModel.Email = FreeUser;
            }
        }

        private void InitLanguage()
        {
            // Only the exact value "en-US" selects English; any other value, including empty,
            // selects Chinese.
            if (Settings.Default.Language == "en-US")
            {
                _settingModel.EnglishIsChecked = true;
                _settingModel.ChineseIsChecked = false;
            }
            else
            {
                _settingModel.EnglishIsChecked = false;
                _settingModel.ChineseIsChecked = true;
            }
        }

        private void ActivateCommandExecute(object sender, ExecutedRoutedEventArgs e)
        {
            e.Handled = true;

            // An empty code shows a prompt and starts no request.
            if (string.IsNullOrEmpty(_settingModel.Token))
            {
                XMessageBox.Show("请输入激活码", this, false, null, "notification");
                return;
            }

            // CancelAsync only sets CancellationPending, which DoWork never reads, so the worker
            // stays busy and the check below does not start a second run.
            if (this._bgActivateBackgroundWorker.IsBusy)
            {
                this._bgActivateBackgroundWorker.CancelAsync();
            }

            if (!this._bgActivateBackgroundWorker.IsBusy)
            {
                // true makes DoWork send an activate request; UnActivateCommandExecute passes
                // false for deactivate.
                this._bgActivateBackgroundWorker.RunWorkerAsync(true);
            }
        }

        private void ActivateCommandCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.Handled = true;

            // Because activate and deactivate share one worker, this keeps either command from
            // starting while the other's request is running.
            if ((this._bgActivateBackgroundWorker != null) && this._bgActivateBackgroundWorker.IsBusy)
            {
                e.CanExecute = false;
                return;
            }

            e.CanExecute = true;
        }

        private void UnActivateCommandExecute(object sender, ExecutedRoutedEventArgs e)
        {
            e.Handled = true;

            if (string.IsNullOrEmpty(_settingModel.Token))
            {
                XMessageBox.Show("请输入激活码", this, false, null, "notification");
                return;
            }

            if (this._bgActivateBackgroundWorker.IsBusy)
            {
                this._bgActivateBackgroundWorker.CancelAsync();
            }

            if (!this._bgActivateBackgroundWorker.IsBusy)
            {
                this._bgActivateBackgroundWorker.RunWorkerAsync(false);
            }
        }

        private void UnActivateCommandCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.Handled = true;

            if ((this._bgActivateBackgroundWorker != null) && this._bgActivateBackgroundWorker.IsBusy)
            {
                e.CanExecute = false;
                return;
            }

            e.CanExecute = true;
        }

        private void UpdateCommandExecute(object sender, ExecutedRoutedEventArgs e)
        {
            e.Handled = true;

            // Uses the same busy check as activation, so a click during a running check starts
            // nothing new.
            if (this._bgCheckUpdateBackgroundWorker.IsBusy)
            {
                this._bgCheckUpdateBackgroundWorker.CancelAsync();
            }

            if (!this._bgCheckUpdateBackgroundWorker.IsBusy)
            {
                this._bgCheckUpdateBackgroundWorker.RunWorkerAsync();
            }

            // Shown even when no new check was started; the completion handler collapses it.
            UpdateProgressBar.Visibility = Visibility.Visible;
        }

        private void Buy_OnClick(object sender, RoutedEventArgs e)
        {
            // OpenUrl shell-executes the URL, which opens it in the default browser.
            OpenUrlExtension.OpenUrl(App.Host + "/ka/buy");
        }

        private void WebSite_OnClick(object sender, RoutedEventArgs e)
        {
            OpenUrlExtension.OpenUrl(App.Host + "/ka");
        }

        /// <summary>
        /// Runs on a worker thread and leaves e.Result null when the code or identifier is empty,
        /// or when the request or the JSON parse throws; the completion handler shows a plain
        /// failure for that.
        /// </summary>
        private void bgActivateBackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            var workType = (bool)e.Argument;

            // The completion handler hides the bar again on every path.
            _settingModel.ActivateProgressBarVisibility = Visibility.Visible;

            // 防止强制刷激活接口
            Thread.Sleep(2000);

            // Read after the delay, so edits made during the wait are the ones sent.
            var code = _settingModel.Token;

            try
            {
                if (!string.IsNullOrEmpty(code))
                {
                    var identifier = Id.GetIdentifier();
                    if (!string.IsNullOrEmpty(identifier))
                    {
                        string json;

                        if (workType)
                        {
                            // A 36-character code, the length of a hyphenated GUID string (32 hex
                            // digits plus 4 hyphens), is sent as a UUID; any other length is sent
                            // as a token.
                            if (code.Length == 36)
                            {
                                json = Common.Get(
                                    $"{App.Host}/ka/activate/activateByUUID?uuid={code}&id={identifier}");
                            }
                            else
                            {
                                json = Common.Get(
                                    $"{App.Host}/ka/activate/activateByToken?token={code}&id={identifier}");
                            }
                        }
                        else
                        {
                            if (code.Length == 36)
                            {
                                json = Common.Get(
                                    $"{App.Host}/ka/activate/unActivateByUUID?uuid={code}&id={identifier}");
                            }
                            else
                            {
                                json = Common.Get(
                                    $"{App.Host}/ka/activate/unActivateByToken?token={code}&id={identifier}");
                            }
                        }

                        // Default options match property names case-sensitively, unlike the update
                        // check, which passes StaticValue.JsonSerializerOptions.
                        var activateResult = JsonSerializer.Deserialize<ActivateResult>(json);

                        // RunWorkerCompleted receives this on the UI thread.
                        e.Result = activateResult;
                    }
                }
            }
            catch
            {
                // ignored
            }
        }

        private void bgActivateBackgroundWorker_RunWorkCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Code 0 applies the result, code 1 means the code is already used on two other
            // devices, and any other code is rejected as invalid.
            if (e.Result is ActivateResult activateResult)
            {
                switch (activateResult.code)
                {
                    case 0:
                    {
                        // When activate is true, the returned token must pass Common.CheckJwtToken
                        // before a user is stored; when it is false, the stored user is cleared
                        // instead.
                        if (activateResult.activate)
                        {
                            var user = Common.CheckJwtToken(activateResult.token);

                            if (user != null)
                            {
                                // Saved as JSON in the application settings, so the licence
                                // survives a restart.
                                Settings.Default.User = JsonSerializer.Serialize(user);
                                Settings.Default.Save();
                                _settingModel.Email = user.email;
                            }
                            else
                            {
                                // This path returns early and skips the last line of the method,
                                // so it hides the progress bar itself.
                                XMessageBox.Show("操作失败，非法的授权码", this, false, null, "warning");
                                _settingModel.ActivateProgressBarVisibility = Visibility.Collapsed;
                                return;
                            }
                        }
                        else
                        {
                            // Clears the stored user and shows the free label again.
                            Settings.Default.User = null;
                            _settingModel.Email = FreeUser;
                            Settings.Default.Save();
                        }

                        XMessageBox.Show("操作成功", this, false, null, "notification");
                    }
                        break;
                    case 1:
                        XMessageBox.Show("操作失败，该激活码已经在另两台设备上使用过", this, false, null, "warning");
                        break;
                    default:
                        XMessageBox.Show("操作失败，非法的授权码", this, false, null, "warning");
                        break;
                }
            }
            else
            {
                // Reached when DoWork produced no ActivateResult: an empty code or identifier, a
                // failed request, unparsable JSON, or a JSON null body.
                XMessageBox.Show("操作失败", this, false, null, "warning");
            }

            _settingModel.ActivateProgressBarVisibility = Visibility.Collapsed;
        }

        private void bgCheckUpdateBackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Waits before the request, as the activation worker does.
            Thread.Sleep(2000);

            // A failed request or an unreadable reply leaves null, which is shown as a failed check.
            var checkUpdateDto = new CheckUpdateDto(App.VersionNumber);

            try
            {
                // Parses with the shared StaticValue options; any exception from the request or
                // the parse is caught below.
                checkUpdateDto = JsonSerializer.Deserialize<CheckUpdateDto>(
                    Common.Get($"{App.Host}/ka/activate/checkUpdate?version={App.VersionNumber}"), ViewModels.Kafka.StaticValue.JsonSerializerOptions);

            }
            catch
            {
                // null tells the completion handler that the check failed.
                checkUpdateDto = null;
            }

            e.Result = checkUpdateDto;
        }

        private void bgCheckUpdateBackgroundWorker_RunWorkCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Null when the request failed or the server body is JSON null.
            var checkUpdateDto = (CheckUpdateDto)e.Result;
            // Built from App.VersionNumber so that the running version exposes the same four parts
            // as the server's reply.
            var app = new CheckUpdateDto(App.VersionNumber);
            long serverV = 0;

            var stateV = false;

            if (checkUpdateDto != null)
            {
                serverV = checkUpdateDto.MajorVersionNumber * 100_00_00 + checkUpdateDto.MinorVersionNumber * 1_00_00 +
                          checkUpdateDto.RevisionNumber * 1_00 + checkUpdateDto.BuildNumber;

                var appV = app.MajorVersionNumber * 100_00_00 + app.MinorVersionNumber * 1_00_00 +
                           app.RevisionNumber * 1_00 + app.BuildNumber;

                // Only a strictly newer server version flags an update; an equal or older one
                // counts as up to date.
                if (appV < serverV)
                {
                    stateV = true;
                }
            }

            UpdateProgressBar.Visibility = Visibility.Collapsed;

            // A null reply shows the failure text; otherwise the server's Version string is shown
            // when an update exists, and the no-update text when it does not.
            CheckUpdateNotice.Text = checkUpdateDto == null
                ? "(Update check failed)"
                : stateV
                ? $"(It can be updated to {checkUpdateDto.Version}, please go to the official website to download)"
                : "(No update required)";
        }
    }
}
