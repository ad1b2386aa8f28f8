/*
 * Shows the device's live position on a Bing map. When the page is navigated to, it starts a
 * high-accuracy Geolocator. Each position update is posted to the UI thread, where the earlier
 * location pin is swapped for a new red one and, while the map has no shape layers, the view is
 * zoomed around it. When location is disabled, the title text is replaced with a notice after a
 * one-second wait. Both handlers use the dispatcher captured in OnNavigatedTo, so that method must
 * run before any geolocator event arrives.
 */
using Bing.Maps;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Windows.ApplicationModel.Core;
using Windows.Devices.Geolocation;
using Windows.Foundation;
using Windows.UI.Core;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Media;

namespace AccommodationSearch
{
    public sealed partial class MainPage : Page
    {
        //インスタンス変数*********************************************************************************
        private Geolocator myGeolocator; //ジオ座標を取得
        /// <summary>
        /// Both geolocator handlers run off the UI thread and use this to reach page controls.
        /// </summary>
        private CoreDispatcher myCoreDispacher; //UIスレッドのディスパッチャー

        //APIキー*********************************************************************************
        private const string AppID = "YOUR_BING_MAPS_KEY"; //ビングマップ
        private const string HotelAppID = "YOUR_HOTEL_API_KEY"; //HOT

        //コンストラクタ********************************************************************************
        public MainPage()
        {
            this.InitializeComponent();
            // Set after InitializeComponent, because myMap exists only once the XAML has been
            // loaded.
            myMap.Credentials = AppID; //ビングマップにAPIキーを設定
        }

        //画面を表示したときに実行される
        protected override void OnNavigatedTo(Windows.UI.Xaml.Navigation.NavigationEventArgs e)
        {
            //ジオロケーター初期化
            if (myGeolocator is null)
            {
                myGeolocator = new Geolocator(); //ジオロケーターを初期化
                myGeolocator.DesiredAccuracy = PositionAccuracy.High; //ジオロケーターの測位精度を高に設定
                // Read here while still on the UI thread, so later background callbacks can post
                // work back to it.
                myCoreDispacher = Windows.UI.Xaml.Window.Current.CoreWindow.Dispatcher; //マルチスレッドの初期化
            }
            // The handlers are attached on every navigation, outside the null check, while the
            // geolocator itself is created only once.
            myGeolocator.PositionChanged += myGeolocator_PositionChanged; //ジオロケーターでイベントを定義
            myGeolocator.StatusChanged += myGeolocator_StatusChanged; //ジオロケーターでイベントを定義
        }

        //ジオロケーター操作 **********************************************************************
        private async void myGeolocator_PositionChanged(Geolocator sender, PositionChangedEventArgs args)
        {
            //マルチスレッドで処理を作成
            await myCoreDispacher.RunAsync(CoreDispatcherPriority.High, async () =>
            {
                // The logo is hidden again on each update, inside the dispatcher call, because map
                // properties may only be touched on the UI thread.
                myMap.LogoVisibility = Windows.UI.Xaml.Visibility.Collapsed;
                var myGeoposition = args.Position; //ジオロケーターから座標を取得
                var myGeocoordinate = myGeoposition.Coordinate; //座標を取得

                // For the view set below, a position of latitude 35.0 and longitude 139.0 gives
                // corners (35.001, 138.996) and (34.999, 139.004). That is a box 0.002 degrees
                // tall and 0.008 wide, centred on the pin.
                Location myLocatePosition = new Location(myGeocoordinate.Point.Position.Latitude, myGeocoordinate.Point.Position.Longitude); //座標から緯度と経度を取得

                //ビングマップにピンを表示
                Pushpin myPushpin = new Pushpin() //新品ピンを作成
                {
                    Tag = "locatePushpin", //タグを付ける
                    Background = new SolidColorBrush(Windows.UI.Colors.Red) //ピンの背景色を赤にする
                };

                if (myMap.Children.Count != 0) //もしマップにあるアイテム数が0でなければ
                {
                    foreach (var myWillRemovePushpin in myMap.Children) //アイテムで回す
                    {
                        FrameworkElement myWillRemovedElement = myWillRemovePushpin as FrameworkElement; //アイテムをFrameworkElementに変換して

                        //もしピンに付けたタグが「locatePushpin」なら
                        if (myWillRemovedElement != null && (myWillRemovedElement.Tag as string) == "locatePushpin")
                        {
                            myMap.Children.Remove(myWillRemovedElement); //マップから削除
                            // Only the first pin tagged locatePushpin is removed, and stopping
                            // right after Remove means the loop never steps over the changed
                            // collection.
                            break; //繰り返し終了
                        }
                    }
                }

                //ピンの位置を設定
                MapLayer.SetPosition(myPushpin, myLocatePosition);
                // Added after the removal above, so each update replaces the earlier location pin
                // rather than stacking another.
                myMap.Children.Add(myPushpin); //ピンを追加

                //もしシェイプレイヤーが無ければ
                if (myMap.ShapeLayers.Count is 0)
                {
                    //ピンの緯度経度情報から囲むように地図の縮尺を設定
                    myMap.SetView(new LocationRect(new Location
                    {
                        Latitude = myLocatePosition.Latitude + 0.001,
                        Longitude = myLocatePosition.Longitude - 0.004
                    },
                    new Location
                    {
                        Latitude = myLocatePosition.Latitude - 0.001,
                        Longitude = myLocatePosition.Longitude + 0.004
                    }));
                }
            });
        }

        //ジオロケーター操作 *****************************************************************************
        private async void myGeolocator_StatusChanged(Geolocator sender, StatusChangedEventArgs args)
        {
            PositionStatus myPositionStatus = args.Status; //ジオロケーターからステータスを取得

            // Only Disabled is acted on, and every other status is ignored.
            if (myPositionStatus is PositionStatus.Disabled) //もしステータスが「Disabled」なら
            {
                // Waits one second off the UI thread before the notice is posted.
                await Task.Delay(1000); //1秒待機

                //位置情報取得できませんでした画面を表示
                await myCoreDispacher.RunAsync(CoreDispatcherPriority.High, async () =>
                {
                    // Overwrites the page title with a notice that location can't be obtained and
                    // asks the user to try a PC with GPS or location support.
                    TitleTextBlock.Text = "位置情報を取得できません。GPSおよび位置情報取得可能なPCでお試しください。";
                });
            }
        }

        private void backButton_Click(object sender, RoutedEventArgs e)
        {
            // Only hides myFrame, and nothing else on the page is reset.
            myFrame.Visibility = Visibility.Collapsed;
        }
    }
}
