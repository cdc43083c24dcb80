/*
 * Shows a dialog where the user picks a favourite team from a list, saves the choice through
 * UtilDroid and registers for Firebase push notifications. Tapping a row only stores the chosen
 * team in a field. "Pronto" reads that field, writes settings with all alerts on and closes the
 * dialog, while "Agora não" writes a no-team default and closes. With no team chosen, Pronto shows
 * an alert and leaves the dialog open. Registration runs only after a successful write, and every
 * handler swallows its exceptions.
 */
using System;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using BrazilianFootball.Core;
using BrazilianFootball.Core.Model;
using BrazilianFootball.Droid.Adapters;
using Firebase.Analytics;

namespace BrazilianFootball.Droid.Views
{
    class DialogEscolhaTime : DialogFragment
    {
        /// <summary>
        /// The same list instance the adapter displays, so a row position indexes directly into it.
        /// </summary>
        private System.Collections.Generic.List<Time> listTimes;
        /// <summary>
        /// The last tapped team; it stays null until a row is clicked, and Pronto checks for that.
        /// </summary>
        private Time time;

        public override Android.Views.View OnCreateView(Android.Views.LayoutInflater inflater, Android.Views.ViewGroup container, Android.OS.Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);
            var view = inflater.Inflate(Resource.Layout.DialogEscolhaTime, container, false);
            // Both helpers catch their own exceptions, so the inflated view is returned even when
            // a control is not found.
            SetEvents(view);
            CarregaTimes(view);
            return view;
        }

        private void SetEvents(View view)
        {
            try
            {
                TextView btnAgoraNao = view.FindViewById<TextView>(Resource.Id.btnAgoraNao);
                btnAgoraNao.Click += BtnAgoraNao_Click;

                LinearLayout btnPronto = view.FindViewById<LinearLayout>(Resource.Id.btnPronto);
                btnPronto.Click += BtnPronto_Click;
            }
            catch (Exception)
            {

            }
        }

        async void BtnAgoraNao_Click(object sender, EventArgs e)
        {
            try
            {
                var utilDroid = new UtilDroid();
                // Saves the default: first division, team "Nenhum", the blank crest (excluded from
                // crest tags), only the general alert on, and the popup-shown flag set.
                bool gravouArquivo = await utilDroid.GravaArquivoTimeFavorito("primeiraDivisao", "Nenhum", "_blankescudo", false, false, true, true);

                if (gravouArquivo)
                {
                    RegisterWithFCM();
                }
                // Dismiss runs whether or not the write succeeded.
                Dismiss();
            }
            catch (Exception)
            {

            }
        }

        async void BtnPronto_Click(object sender, EventArgs e)
        {
            try
            {
                var utilDroid = new UtilDroid();
                if (time != null)
                {

                    // Any championship other than "primeiraDivisao" is stored as "segundaDivisao".
                    string campeonato = Util.BuscaCampeonato(time.Escudo) == "primeiraDivisao" ? "primeiraDivisao" : "segundaDivisao";

                    // Saves the team name and crest with all three alerts enabled.
                    bool gravouArquivo = await utilDroid.GravaArquivoTimeFavorito(campeonato, time.N, time.Escudo, true, true, true, true);

                    if (gravouArquivo)
                    {
                        RegisterWithFCM();
                    }
                    else
                    {
                        Toast.MakeText(Android.App.Application.Context, "Erro ao atualizar preferências! Por favor, tente novamente...", ToastLength.Short).Show();
                        // After a failed write the dialog stays open so the user can try again.
                        return;
                    }

                    Toast.MakeText(Android.App.Application.Context, "Dados atualizados!", ToastLength.Short).Show();
                    Dismiss();
                }
                else
                {
                    // No team tapped yet: shows an alert whose OK handler does nothing, so the
                    // dialog remains open.
                    Android.App.AlertDialog.Builder alertaSemTime = new Android.App.AlertDialog.Builder(this.Activity);
                    alertaSemTime.SetTitle("Oops!");
                    alertaSemTime.SetMessage("Parece que você não escolheu o time do seu coração. Por favor, verifique. :)");

                    alertaSemTime.SetNeutralButton("OK", HandlerNothingButton);
                    alertaSemTime.Create().Show();
                }
            }
            catch (Exception)
            {
            }
        }

        void HandlerNothingButton(object sender, DialogClickEventArgs e)
        {

        }

        /// <summary>
        /// Creates a MyFirebaseIIDService and asks it to register push notifications using this
        /// fragment's context.
        /// </summary>
        void RegisterWithFCM()
        {
            var context = this.Context;
            var iidService = new MyFirebaseIIDService();
            iidService.RegisterPushNotification(context);
        }

        private void CarregaTimes(View view)
        {
            try
            {
                this.listTimes = ListaTimes.TimesParticipantes();
                ListView listaTimes = view.FindViewById<ListView>(Resource.Id.listViewTimes);
                // The adapter is given the same list that OnListItemClick indexes, which keeps row
                // positions and list indexes aligned.
                listaTimes.ItemClick += OnListItemClick;
                listaTimes.Adapter = new CustomListAdapter(this.Activity,this.listTimes);
            }
            catch (Exception)
            {

            }
            
        }

        private void OnListItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            // A later tap overwrites the earlier choice; only the last selection is saved by
            // Pronto.
            this.time = listTimes[e.Position];
        }

        
    }
}
