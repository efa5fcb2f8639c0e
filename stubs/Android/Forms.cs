// Stand-in for Xamarin.Forms' Android platform init (Forms.Init): it gives Device.PlatformServices
// the little that DependencyService needs, the loaded assemblies; every other service throws.
using System;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms
{
    public static class Forms
    {
        /// <summary>
        /// Takes no arguments in this stub, unlike the Android Forms.Init, which needs an activity
        /// and a bundle.
        /// </summary>
        public static void Init()
        {
            Device.PlatformServices = new PlatformServices();
        }

        private class PlatformServices : IPlatformServices
        {
            public string RuntimePlatform
            {
                get { return Device.Android; }
            }

            public Assembly[] GetAssemblies()
            {
                return AppDomain.CurrentDomain.GetAssemblies();
            }

            /// <summary>
            /// These throw NotSupportedException here, whereas the real Android platform services
            /// implement them.
            /// </summary>
            public bool IsInvokeRequired => throw new NotSupportedException();
            public OSAppTheme RequestedTheme => throw new NotSupportedException();
            public void BeginInvokeOnMainThread(Action action) => throw new NotSupportedException();
            public Ticker CreateTicker() => throw new NotSupportedException();
            public string GetHash(string input) => throw new NotSupportedException();
            public string GetMD5Hash(string input) => throw new NotSupportedException();
            public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => throw new NotSupportedException();
            public Color GetNamedColor(string name) => throw new NotSupportedException();
            public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => throw new NotSupportedException();
            public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotSupportedException();
            public void OpenUriAction(Uri uri) => throw new NotSupportedException();
            public void StartTimer(TimeSpan interval, Func<bool> callback) => throw new NotSupportedException();
            public void QuitApplication() => throw new NotSupportedException();
            public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => throw new NotSupportedException();
        }
    }
}
