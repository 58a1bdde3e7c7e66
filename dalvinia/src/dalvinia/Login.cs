/*
 * Runs a small HTTP endpoint on this machine's address that waits for one JSON login message and
 * then raises LoginSuccess. The constructor stores the app name, subscribes the handler and calls
 * Start. Start picks a port, adds a firewall rule for it and queues an asynchronous accept whose
 * callback is Loop. GetQRCodeBitmap encodes the chosen URL prefix, so it only makes sense after
 * Start. Loop queues a new accept after each rejected or unreadable request but not after a
 * successful login, so each Start accepts at most one login.
 */
using NetFwTypeLib;
using QRCoder;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Text;
using System.Windows.Media.Imaging;
using System.Web.Script.Serialization;

namespace dalvinia
{
    public class Login
    {
        #region 变量

        /// <summary>
        /// Local address from IpHelper; it becomes the host part of the listener prefix and so of
        /// the QR code URL.
        /// </summary>
        private string _ipAddress;
        private string _uriPrefix;
        private Int32 _port;
        private Int32 _maxPort;
        private Int32 _minPort;
        // 创建一个侦听器
        HttpListener _httpListener;

        JavaScriptSerializer _js;

        #endregion

        #region 属性
        public event EventHandler LoginSuccess;

        public string AppName { get; set; }
        public string UserName { get; set; }
        #endregion

        #region 构造函数
        /// <summary>
        /// Listening begins before the constructor returns, so the handler can fire on a background
        /// thread at any time afterwards.
        /// </summary>
        public Login(string appName,EventHandler loginSuccess)
        {
            AppName = appName;
            LoginSuccess += loginSuccess;
            // 创建一个JSON对象序列化类
            _js = new JavaScriptSerializer();
            // Raised to Int32.MaxValue so large request bodies are not rejected for length during
            // parsing.
            _js.MaxJsonLength = Int32.MaxValue;

            _ipAddress = ZalvaTia.MapSky.Services.IpHelper.GetIPAddress();
            // The search runs upward from 1024 and wraps back to 1024 past 49151, which keeps it
            // out of the dynamic range that begins at 49152.
            _maxPort = 49151;
            _minPort = 1024;
            Start();
        }

        public void Start()
        {
            Boolean isOk = false;
            Int32 index = 0;
            #region 获取端口
            _port = _minPort;
            _uriPrefix = string.Empty;
            var exeName = System.IO.Path.GetFileNameWithoutExtension(System.AppDomain.CurrentDomain.FriendlyName);
            var exePath = Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, System.AppDomain.CurrentDomain.FriendlyName);

            // At most 100 attempts; any exception closes that listener and counts as one failed
            // attempt.
            while (!isOk && index < 100)
            {
                try
                {
                    // index is added to the running port, not to the base, so the ports tried are
                    // 1024, 1025, 1027, 1030, 1034 and so on.
                    _port += index;
                    if (_port > _maxPort) { _port = _minPort; }
                    _uriPrefix = string.Format($"http://{_ipAddress}:{_port}/");

                    _httpListener = new HttpListener()
                    {
                        //不需要验证
                        AuthenticationSchemes = AuthenticationSchemes.Anonymous
                    };

                    _httpListener.Prefixes.Add(_uriPrefix);

                    // A TCP rule is requested for each port tried, before the listener starts.
                    ZalvaTia.MapSky.Services.FireWallHelper.NetFwAddPorts("数据服务", _port, NET_FW_IP_PROTOCOL_.NET_FW_IP_PROTOCOL_TCP);

                    _httpListener.Start();
                    Debug.WriteLine("服务启动");
                    isOk = true;
                }
                catch (Exception e)
                {
                    _httpListener.Close();
                    Debug.WriteLine($"启动服务失败，原因：{e.Message}");
                    index++;
                }
            }
            #endregion

            // 100次都未能启动时侦听器已关闭，不再侦听
            if (isOk)
            {
                // Only one accept is pending at a time; Loop gets the listener through AsyncState
                // and decides whether to queue the next one.
                var result = _httpListener.BeginGetContext(Loop, _httpListener);
                Debug.WriteLine("开始侦听");
            }
        }

        /// <summary>
        /// The field is set to null, so a second call only logs.
        /// </summary>
        public void Stop()
        {
            if (_httpListener != null)
            {
                _httpListener.Stop();
                _httpListener.Close();
                _httpListener = null;
            }
            Debug.WriteLine("停止服务");
        }

        #endregion

        #region 二维码

        /// <summary>
        /// Encodes _uriPrefix with the lowest error correction level (L) at 5 pixels per module,
        /// black on white and without the quiet-zone border. The System.Drawing bitmap is converted
        /// to a WPF BitmapImage before it is disposed.
        /// </summary>
        public BitmapImage GetQRCodeBitmap()
        {
            BitmapImage qrcodeBitmapImage = null;
            var ecclevel = QRCodeGenerator.ECCLevel.L;
            using (QRCodeGenerator qrGenerator = new QRCodeGenerator())
            {
                using (QRCodeData qrCodeData = qrGenerator.CreateQrCode(_uriPrefix, ecclevel))
                {
                    using (QRCode qrCode = new QRCode(qrCodeData))
                    {
                        using (var qrCodeBitmap = qrCode.GetGraphic(5, System.Drawing.Color.Black, System.Drawing.Color.White, false))
                        {
                            qrcodeBitmapImage = Lorvatra.BitmapHelper.BitmapToBitmapImage(qrCodeBitmap);
                        }
                    }
                }
            }
            return qrcodeBitmapImage;
        }
        #endregion

        #region 消息循环
        private void Loop(IAsyncResult ar)
        {
            var httpListener = (HttpListener)ar.AsyncState;
            if (httpListener != null)
            {
                // Once Stop has closed the listener, EndGetContext throws here; this outer catch
                // absorbs that and leaves no accept pending.
                try
                {
                    var context = httpListener.EndGetContext(ar);
                    var request = context.Request;
                    using (var sr = new StreamReader(request.InputStream, Encoding.UTF8))
                    {
                        try
                        {
                            var requestJson = sr.ReadToEnd();
                            // Expected body: {"app": AppName, "method": "login", "user": name}.
                            var dicMessage = _js.Deserialize<Dictionary<string, object>>(requestJson);
                            dicMessage.TryGetValue("app", out object obj_app);
                            var app = obj_app?.ToString();
                            string userName = string.Empty;

                            // If the app name differs or the method is anything but "login",
                            // userName stays empty and the request takes the rejection path.
                            if (app == AppName)
                            {
                                dicMessage.TryGetValue("method", out object method);
                                var action = method?.ToString();
                                switch (action)
                                {
                                    case "login":
                                        {
                                            dicMessage.TryGetValue("user", out object user);
                                            userName = user?.ToString();
                                            break;
                                        }
                                    default:
                                        break;
                                }
                            }

                            // Writes {"result": result} as UTF-8 and closes the response, which
                            // ends the client's request.
                            Action<string> sendResponse = (string result) =>
                            {
                                Dictionary<string, object> dicResult = new Dictionary<string, object>();
                                dicResult.Add("result", result);
                                var outputString = _js.Serialize(dicResult);
                                var buffer = System.Text.Encoding.UTF8.GetBytes(outputString);
                                context.Response.OutputStream.Write(buffer, 0, buffer.Length);
                                context.Response.Close();
                            };

                            // On rejection an accept is queued again, so the client can retry.
                            if (string.IsNullOrEmpty(userName))
                            {
                                sendResponse("user为空");
                                httpListener.BeginGetContext(Loop, _httpListener);
                            }
                            else
                            {
                                // No new accept is queued, so the listener takes no more requests
                                // after this one. UserName is set before the event so handlers can
                                // read it.
                                sendResponse("ok");
                                UserName = userName;
                                LoginSuccess?.Invoke(this, new EventArgs());
                            }

                        }
                        catch
                        {
                            // Reached on malformed JSON or a null parse result. The listener is
                            // re-armed first, then the response is closed without a body.
                            httpListener.BeginGetContext(Loop, _httpListener);
                            context.Response.Close();
                        }

                        sr.Close();
                    }
                }
                catch
                {
                }
            }
        }

        #endregion
    }

}
