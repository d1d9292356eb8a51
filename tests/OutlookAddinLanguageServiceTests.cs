/*
 * Checks that the add-in's texts follow the calling thread's UI culture, with en-US served from
 * the neutral table. The test passes the test output folder to init and restores the thread's
 * culture afterwards, because later tests share that thread.
 */
using System;
using System.Globalization;
using System.Threading;
using Xunit;

namespace PELDEBEX.Client.Language.Tests
{
    public class OutlookAddinLanguageServiceTests
    {
        [Fact]
        public void TextsFollowTheThreadCultureAndFallBackToTheNeutralTable()
        {
            OutlookAddinLanguageService.init(AppDomain.CurrentDomain.BaseDirectory);
            var saved = Thread.CurrentThread.CurrentUICulture;
            try
            {
                Thread.CurrentThread.CurrentUICulture = new CultureInfo("zh-CN");
                Assert.Equal("安全" + Environment.NewLine + "发送", OutlookAddinLanguageService.GetString("SendButton"));

                Thread.CurrentThread.CurrentUICulture = new CultureInfo("en-US");
                Assert.Equal("Send" + Environment.NewLine + "securely", OutlookAddinLanguageService.GetString("SendButton"));
            }
            finally
            {
                Thread.CurrentThread.CurrentUICulture = saved;
            }
        }
    }
}
