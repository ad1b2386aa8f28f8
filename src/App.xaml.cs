/*
 * Launch handling reuses the window's root Frame or creates and installs one, shows MainPage only
 * when that frame is still empty, and then activates the window.
 */
using Windows.ApplicationModel.Activation;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;

namespace AccommodationSearch
{
    sealed partial class App : Application
    {
        //コンストラクタ********************************************************************************
        public App()
        {
            this.InitializeComponent();
        }

        //アプリを起動したときに実行される
        protected override void OnLaunched(LaunchActivatedEventArgs e)
        {
            Frame myRootFrame = Window.Current.Content as Frame; //ウィンドウのフレームを取得

            if (myRootFrame is null) //もしフレームが無ければ
            {
                myRootFrame = new Frame(); //新品フレームを作成
                Window.Current.Content = myRootFrame; //ウィンドウにフレームを置く
            }

            // Skipping navigation here means that a launch while the app is already showing a page
            // keeps that page and does not stack another MainPage.
            if (myRootFrame.Content is null) //もしフレームに何も表示されていなければ
            {
                myRootFrame.Navigate(typeof(MainPage), e.Arguments); //メイン画面を表示
            }

            // Activation is done last, after the content is in place.
            Window.Current.Activate(); //ウィンドウをアクティブにする
        }
    }
}
