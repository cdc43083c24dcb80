/*
 * Shows and saves the user's favourite team and three notification switches. On create, Settings
 * fills the badge, name and switches from one of two sources: a team passed as JSON in the
 * "TimeItem" intent extra, merged with the stored favourite-team file, or the stored file alone.
 * Only after that are the click and CheckedChange handlers attached. Switch changes that pass
 * their checks, and any team arriving by intent, go through AtualizaSettings, which writes the
 * file and then renews push registration. The badge drawable name travels between methods as a tag
 * on the badge ImageView, and the lifecycle overrides forward their callbacks to events.
 */
using System;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Net;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.CardView.Widget;
using BrazilianFootball.Core.Model;
using BrazilianFootball.Core.ViewModel;
using Firebase.Analytics;
using Java.Util;
using Microsoft.AppCenter;
using Microsoft.AppCenter.Analytics;
using MvvmCross.Base;
using MvvmCross.Droid.Support.V7.AppCompat;
using MvvmCross.Platforms.Android.Views.Base;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using static Android.Views.View;

namespace BrazilianFootball.Droid.Views
{
    [Activity(Label = "Configurações", ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize, Theme = "@style/AppTheme")]
    public class SettingsActivity : MvxAppCompatActivity
    {
        /// <summary>
        /// Last general-alert value read from the stored file, or true when none was read. The
        /// team-alert handler uses it to put the general switch back when it rejects a change.
        /// </summary>
        bool alertaGeral = true;
        FirebaseAnalytics firebaseAnalytics;
        public MainViewModel _MainViewModel
        { get => (MainViewModel)base.ViewModel; set => base.ViewModel = value; }
        /// <summary>
        /// Team deserialized from the "TimeItem" intent extra. It stays null when the extra is
        /// missing or empty, which sends Settings down the file-only branch.
        /// </summary>
        Time time;
        protected override void OnCreate(Bundle savedInstanceState)
        {
            // The flag is added before base.OnCreate and before the layout is set.
            this.Window.AddFlags(WindowManagerFlags.DrawsSystemBarBackgrounds);
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.UI_Settings);
            firebaseAnalytics = FirebaseAnalytics.GetInstance(this);

            // Create your application here
            var toolbar = base.FindViewById<AndroidX.AppCompat.Widget.Toolbar>(Resource.Id.SettingsToolbar);
            base.SetSupportActionBar(toolbar);
            base.SupportActionBar.SetDisplayHomeAsUpEnabled(true);

            // Not awaited, so OnCreate returns while the settings may still be loading. The
            // handlers inside SetEvents are attached only once Settings has finished.
            SetEvents();
            UtilDroid.SetAnalyticsEvents("Settings", "SettingsView", this);

        }
        /// <summary>
        /// Loads the current values first and wires the handlers afterwards. Because of that order,
        /// the Checked assignments made while loading raise no CheckedChange, so they trigger no
        /// writes. Any exception here leaves the handlers unattached.
        /// </summary>
        private async Task SetEvents()
        {
            try
            {
                // Must complete before the handlers below are attached; see the method comment.
                await Settings();

                CardView cdvMeuTime = FindViewById<CardView>(Resource.Id.cdvMeuTime);
                cdvMeuTime.Click += CdvMeuTime_Click;
                var swtAlertaGol = FindViewById<Android.Widget.Switch>(Resource.Id.swtAlertaGol);
                var swtAlertaGeralMeuTime = FindViewById<Android.Widget.Switch>(Resource.Id.swtAlertaGeralMeuTime);
                var swtAlertaGeral = FindViewById<Android.Widget.Switch>(Resource.Id.swtAlertaGeral);
                // Both team-specific switches share one handler, which refuses to enable them
                // while the shown team is "Nenhum".
                swtAlertaGol.CheckedChange += SwtAlertaGolGeralMeuTime_CheckedChange;
                swtAlertaGeralMeuTime.CheckedChange += SwtAlertaGolGeralMeuTime_CheckedChange;
                swtAlertaGeral.CheckedChange += SwtAlertaGeral_CheckedChange;
                CardView cdvDalteto = FindViewById<CardView>(Resource.Id.cdvDalteto);
                cdvDalteto.Click += CdvDalteto_Click;
            }
            catch (Exception e)
            {
            }
        }
        /// <summary>
        /// Has two paths. With a team in the intent, it shows that team, merges it with the stored
        /// alert flags and writes the result at once. Without one, it only displays what the file
        /// already holds. A failure in either path ends in the same error toast.
        /// </summary>
        private async Task Settings()
        {
            try
            {
                UtilDroid utilDroid = new UtilDroid();
                var timeItem = Intent.GetStringExtra("TimeItem");
                time = !string.IsNullOrEmpty(timeItem) ? JsonConvert.DeserializeObject<Time>(timeItem) : null;
                if (time != null)
                {
                    string nomeTime = time.N;
                    string escudoTime = time.Escudo;
                    // Finds the drawable id by reflection, using the badge name as a field of
                    // Resource.Drawable. An unknown name makes GetField return null, so GetValue
                    // throws and the catch shows the error toast.
                    int idResID = (int)typeof(Resource.Drawable).GetField(escudoTime).GetValue(null);

                    var imgTimeSetting = FindViewById<ImageView>(Resource.Id.imgTimeSetting);
                    imgTimeSetting.SetImageResource(idResID);
                    // The badge name is stored as a view tag under the view's own resource id. The
                    // switch handlers read it back from there when they save.
                    imgTimeSetting.SetTag(imgTimeSetting.Id, escudoTime);

                    var tvNomeTimeSetting = FindViewById<TextView>(Resource.Id.tvNomeTimeSetting);
                    tvNomeTimeSetting.Text = nomeTime;
                    var swtAlertaGol = FindViewById<Android.Widget.Switch>(Resource.Id.swtAlertaGol);
                    var swtAlertaGeralMeuTime = FindViewById<Android.Widget.Switch>(Resource.Id.swtAlertaGeralMeuTime);
                    var swtAlertaGeral = FindViewById<Android.Widget.Switch>(Resource.Id.swtAlertaGeral);

                    // Without a stored file, both team alerts default to on.
                    bool alertaGol = true;
                    bool alertaGeralMeuTime = true;

                    string timeAnterior = string.Empty;
                    var existeArquivo = await utilDroid.ExisteArquivoTimeFavorito();
                    if (existeArquivo)
                    {
                        var resultArquivo = await utilDroid.BuscaArquivoTimeFavorito();
                        if (!string.IsNullOrEmpty(resultArquivo))
                        {
                            JObject joConfig = JObject.Parse(resultArquivo);
                            // These indexers assume the file has all four keys. A missing key
                            // throws and ends in the error toast.
                            timeAnterior = joConfig["timeFavorito"].ToString();
                            alertaGeral = (bool)joConfig["alertaGeral"];
                            alertaGol = (bool)joConfig["alertaGol"];
                            alertaGeralMeuTime = (bool)joConfig["alertaGeralMeuTime"];
                        }
                    }

                    // Switching from no team to a real one forces this alert on. For example,
                    // stored team "Nenhum" with stored alertaGol false, and the incoming team is
                    // anything other than "Nenhum", gives Checked = true. In every other case the
                    // stored value, or the true default, is used.
                    swtAlertaGol.Checked = !string.IsNullOrEmpty(timeAnterior) && timeAnterior.Equals("Nenhum") && !time.N.Equals("Nenhum") ? true : alertaGol;
                    swtAlertaGeralMeuTime.Checked = !string.IsNullOrEmpty(timeAnterior) && timeAnterior.Equals("Nenhum") && !time.N.Equals("Nenhum") ? true : alertaGeralMeuTime;
                    swtAlertaGeral.Checked = alertaGeral;

                    // Persists the new team straight away, using the switch states just computed,
                    // so the file and push registration follow the selection without any further
                    // user action.
                    await AtualizaSettings(nomeTime, escudoTime, swtAlertaGol.Checked, swtAlertaGeralMeuTime.Checked, swtAlertaGeral.Checked);
                }
                else //caso volte pela página inicial, deixa exibido o time gravado no arquivo
                {
                    var existeArquivo = await utilDroid.ExisteArquivoTimeFavorito();
                    if (existeArquivo)
                    {
                        var resultArquivo = await utilDroid.BuscaArquivoTimeFavorito();
                        if (!string.IsNullOrEmpty(resultArquivo))
                        {
                            // Only the display is refreshed here. Nothing is written back in this
                            // branch.
                            CarregaSettings(resultArquivo);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Toast.MakeText(Android.App.Application.Context, "Erro ao carregar time favorito!", ToastLength.Short).Show();
            }
        }
        /// <summary>
        /// Fills the badge, name and all three switches from the stored JSON. It needs the keys
        /// timeFavorito, escudoTime, alertaGol, alertaGeralMeuTime and alertaGeral. A missing key
        /// or an unknown badge name throws, and the empty catch leaves the views as far as they had
        /// been set.
        /// </summary>
        private void CarregaSettings(string resultArquivo)
        {
            try
            {
                JObject joConfig = JObject.Parse(resultArquivo);
                var nomeTime = joConfig["timeFavorito"].ToString();
                var escudoTime = joConfig["escudoTime"].ToString();
                var alertaGol = (bool)joConfig["alertaGol"];
                var alertaGeralMeuTime = (bool)joConfig["alertaGeralMeuTime"];
                // Also updates the shared field, so a later rejected team-alert change restores
                // this general value.
                alertaGeral = (bool)joConfig["alertaGeral"];
                int idResID = (int)typeof(Resource.Drawable).GetField(escudoTime).GetValue(null);

                var imgTimeSetting = FindViewById<ImageView>(Resource.Id.imgTimeSetting);
                imgTimeSetting.SetImageResource(idResID);
                imgTimeSetting.SetTag(imgTimeSetting.Id, escudoTime);

                var tvNomeTimeSetting = FindViewById<TextView>(Resource.Id.tvNomeTimeSetting);
                tvNomeTimeSetting.Text = nomeTime;
                var swtAlertaGol = FindViewById<Android.Widget.Switch>(Resource.Id.swtAlertaGol);
                swtAlertaGol.Checked = alertaGol;
                var swtAlertaGeralMeuTime = FindViewById<Android.Widget.Switch>(Resource.Id.swtAlertaGeralMeuTime);
                swtAlertaGeralMeuTime.Checked = alertaGeralMeuTime;
                var swtAlertaGeral = FindViewById<Android.Widget.Switch>(Resource.Id.swtAlertaGeral);
                swtAlertaGeral.Checked = alertaGeral;
            }
            catch (Exception e)
            {
            }
        }
        /// <summary>
        /// On the toolbar's up arrow the activity finishes, and the base handler is still called
        /// with the same item.
        /// </summary>
        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            if (item.ItemId == Android.Resource.Id.Home)
            {
                Finish();
            }
            return base.OnOptionsItemSelected(item);
        }
        /// <summary>
        /// Saves the current state of all three switches whenever either team-specific switch
        /// changes. The shown name and the badge tag identify the team.
        /// </summary>
        private async void SwtAlertaGolGeralMeuTime_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            try
            {
                var nomeTime = FindViewById<TextView>(Resource.Id.tvNomeTimeSetting).Text;
                var imgTimeSetting = FindViewById<ImageView>(Resource.Id.imgTimeSetting);
                var escudo = imgTimeSetting.GetTag(Resource.Id.imgTimeSetting);
                var escudoTime = escudo.ToString();
                var swtAlertaGol = FindViewById<Android.Widget.Switch>(Resource.Id.swtAlertaGol);
                var swtAlertaGeralMeuTime = FindViewById<Android.Widget.Switch>(Resource.Id.swtAlertaGeralMeuTime);
                var swtAlertaGeral = FindViewById<Android.Widget.Switch>(Resource.Id.swtAlertaGeral);

                // No team is chosen and a team alert is on. Both team alerts are turned off and
                // the general switch is reset to the stored value before returning without a save.
                // Turning the switches off raises CheckedChange again; in that call both are off,
                // so the guard passes and the state is saved.
                if (nomeTime.Equals("Nenhum") && (swtAlertaGol.Checked || swtAlertaGeralMeuTime.Checked))
                {
                    swtAlertaGol.Checked = false;
                    swtAlertaGeralMeuTime.Checked = false;
                    swtAlertaGeral.Checked = alertaGeral;
                    Toast.MakeText(Android.App.Application.Context, "Selecione seu time favorito primeiro!", ToastLength.Short).Show();
                    return;
                }

                await AtualizaSettings(nomeTime, escudoTime, swtAlertaGol.Checked, swtAlertaGeralMeuTime.Checked, swtAlertaGeral.Checked);
            }
            catch (Exception ex)
            {
                Toast.MakeText(Android.App.Application.Context, "Erro ao atualizar preferências! Por favor, tente novamente...", ToastLength.Short).Show();
            }
        }
        /// <summary>
        /// The general alert does not depend on a chosen team, so it has no "Nenhum" guard. It
        /// saves the same five values as the team-alert handler.
        /// </summary>
        private async void SwtAlertaGeral_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            try
            {
                var nomeTime = FindViewById<TextView>(Resource.Id.tvNomeTimeSetting).Text;
                var imgTimeSetting = FindViewById<ImageView>(Resource.Id.imgTimeSetting);
                var escudo = imgTimeSetting.GetTag(Resource.Id.imgTimeSetting);
                var escudoTime = escudo.ToString();
                var swtAlertaGol = FindViewById<Android.Widget.Switch>(Resource.Id.swtAlertaGol);
                var swtAlertaGeralMeuTime = FindViewById<Android.Widget.Switch>(Resource.Id.swtAlertaGeralMeuTime);
                var swtAlertaGeral = FindViewById<Android.Widget.Switch>(Resource.Id.swtAlertaGeral);

                await AtualizaSettings(nomeTime, escudoTime, swtAlertaGol.Checked, swtAlertaGeralMeuTime.Checked, swtAlertaGeral.Checked);
            }
            catch (Exception ex)
            {
                Toast.MakeText(Android.App.Application.Context, "Erro ao atualizar preferências! Por favor, tente novamente...", ToastLength.Short).Show();
            }
        }
        /// <summary>
        /// The settings are written first, and push registration is renewed only when the write
        /// reports success. The progress bar is hidden on every outcome.
        /// </summary>
        private async Task AtualizaSettings(string nomeTime, string escudoTime, bool alertaGol, bool alertaGeralMeuTime, bool alertaGeral)
        {
            try
            {
                // A new view model replaces the current one on each call. Its stored championship
                // is included in the written file.
                _MainViewModel = new MainViewModel();
                var campeonatoGravado = await _MainViewModel.BuscaCampeonatoSettingAsync();

                var progressBarSettings = FindViewById<ProgressBar>(Resource.Id.pbSettings);
                progressBarSettings.Visibility = ViewStates.Visible;


                var utilDroid = new UtilDroid();
                // The final true is passed unchanged to the file writer. Push registration below
                // runs only when this returns true.
                var gravouArquivo = await utilDroid.GravaArquivoTimeFavorito(campeonatoGravado, nomeTime, escudoTime, alertaGol, alertaGeralMeuTime, alertaGeral, true);
                if (gravouArquivo)
                {
                    //Escreve CHAVES fcm
                    RegisterWithFCM();

                    // Keeps the progress bar visible for at least one second after registration is
                    // started, before the success toast appears.
                    await Task.Delay(1000);
                    Toast.MakeText(Android.App.Application.Context, "Preferências atualizadas!", ToastLength.Short).Show();
                }
                else
                {
                    Toast.MakeText(Android.App.Application.Context, "Erro ao atualizar preferências! Por favor, tente novamente...", ToastLength.Short).Show();
                }
                progressBarSettings.Visibility = ViewStates.Invisible;
            }
            catch (Exception e)
            {
                // The bar is looked up again because an exception may have been thrown before the
                // local variable was assigned.
                FindViewById<ProgressBar>(Resource.Id.pbSettings).Visibility = ViewStates.Invisible;
                Toast.MakeText(Android.App.Application.Context, "Erro ao atualizar preferências! Por favor, tente novamente...", ToastLength.Short).Show();
            }
        }
        /// <summary>
        /// Passes the application context rather than the activity. Registration is started without
        /// being awaited, so AtualizaSettings does not wait for it to finish.
        /// </summary>
        private void RegisterWithFCM()
        {
            Context c = ApplicationContext;
            MyFirebaseIIDService _iidService = new MyFirebaseIIDService();
            _iidService.RegisterPushNotification(c);
        }
        /// <summary>
        /// Opens the team list and finishes this activity, so the list replaces it in the back
        /// stack.
        /// </summary>
        private void CdvMeuTime_Click(object sender, EventArgs e)
        {
            try
            {
                Intent intent = new Intent(this, typeof(ListaTimesActivity));
                StartActivity(intent);
                this.Finish();
            }
            catch (Exception ex)
            { }
        }
        /// <summary>
        /// Logs the tap to Firebase Analytics, then asks Android to open the web page in whichever
        /// app handles ACTION_VIEW. Any failure is ignored.
        /// </summary>
        private void CdvDalteto_Click(object sender, EventArgs e)
        {
            try
            {
                SetEventAnalytics("Dalteto");
                StartActivity(new Intent(Intent.ActionView, Android.Net.Uri.Parse("https://www.dalteto.com")));
            }
            catch (Exception ex)
            { }
        }
        /// <summary>
        /// Sends a SelectContent event with item id "Settings" and the given action as item name.
        /// It relies on firebaseAnalytics having been set in OnCreate; any failure is ignored.
        /// </summary>
        private void SetEventAnalytics(string actionEvent)
        {
            try
            {
                Bundle bundle = new Bundle();
                bundle.PutString(FirebaseAnalytics.Param.ItemId, "Settings");
                bundle.PutString(FirebaseAnalytics.Param.ItemName, actionEvent);

                firebaseAnalytics.LogEvent(FirebaseAnalytics.Event.SelectContent, bundle);
            }
            catch (Exception ex)
            { }
        }
        /// <summary>
        /// Each lifecycle override raises the matching event. Resume, Restart, NewIntent and Start
        /// raise it after the base call; Destroy, Pause and Stop raise it before the base call.
        /// </summary>
        protected override void OnResume()
        {
            base.OnResume();
            this.ResumeCalled.Raise(this);
        }
        protected override void OnRestart()
        {
            base.OnRestart();
            this.RestartCalled.Raise(this);
        }
        protected override void OnDestroy()
        {
            this.DestroyCalled.Raise(this);
            base.OnDestroy();
        }
        protected override void OnNewIntent(Intent intent)
        {
            base.OnNewIntent(intent);
            this.NewIntentCalled.Raise(this, intent);
        }
        protected override void OnPause()
        {
            this.PauseCalled.Raise(this);
            base.OnPause();
        }
        protected override void OnStart()
        {
            base.OnStart();
            this.StartCalled.Raise(this);
        }
        protected override void OnStop()
        {
            this.StopCalled.Raise(this);
            base.OnStop();
        }
        /// <summary>
        /// Lifecycle events exposed to MvvmCross. Only those raised by the overrides above fire
        /// from the code shown in this class.
        /// </summary>
        public event EventHandler DisposeCalled;
        public event EventHandler<MvxValueEventArgs<Bundle>> CreateWillBeCalled;
        public event EventHandler<MvxValueEventArgs<Bundle>> CreateCalled;
        public event EventHandler DestroyCalled;
        public event EventHandler<MvxValueEventArgs<Intent>> NewIntentCalled;
        public event EventHandler ResumeCalled;
        public event EventHandler PauseCalled;
        public event EventHandler StartCalled;
        public event EventHandler RestartCalled;
        public event EventHandler StopCalled;
        public event EventHandler<MvxValueEventArgs<Bundle>> SaveInstanceStateCalled;
        public event EventHandler<MvxValueEventArgs<MvxStartActivityForResultParameters>> StartActivityForResultCalled;
        public event EventHandler<MvxValueEventArgs<MvxActivityResultParameters>> ActivityResultCalled;
    }
}
