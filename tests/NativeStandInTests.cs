// Test of the native data bridge on its stand-in (stubs/Native): DataExchangeDll reads back the info it wrote.
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class NativeStandInTests
{
    [Fact]
    public void DataExchangeDll_ReadsBackTheInfoItWrote()
    {
        DataExchangeData.WriteInfo(new int[20]);
        var go = new GameObject("DataExchangeDll");
        go.SetActive(false);
        DataExchangeDll exchange = go.AddComponent<DataExchangeDll>();
        exchange.textlog = new GameObject("log").AddComponent<Text>();
        go.SetActive(true);
        try
        {
            for (int i = 0; i < 50; i++)
            {
                Engine.Frame(1 / 30f);
            }
            Assert.Equal("0:0:0:0", exchange.textlog.text);
            for (int i = 0; i < 20; i++)
            {
                Engine.Frame(1 / 30f);
            }
            Assert.Equal("2:0:0:0", exchange.textlog.text);
        }
        finally
        {
            Engine.Quit();
        }
    }

}
