using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace HostShare.UAV.Usr
{
    /// <summary>
    /// The configuration as loaded: the board line, a record per channel (EChannel), the named
    /// values, and which power channels met their last acceptance targets.
    /// </summary>
    public class CalibConfig
    {
        private readonly JObject _mJson;
        private readonly ChannelConfig[] _mChannels;

        internal CalibConfig(JObject json)
        {
            _mJson = json;
            Product = json.Value<string>("Product") == nameof(ProductType.Aln) ? ProductType.Aln : ProductType.Ven;
            _mChannels = Enumerable.Range(0, 16).Select(i => new ChannelConfig
            {
                RateCoef1 = Entry("RateCoef1", i),
                LowerCoef0 = Entry("LowerCoef0", i)
            }).ToArray();
            for (var i = 0; i < 4; i++)
            {
                var ven = _mChannels[(ushort)EChannel.Ven0 + i];
                ven.RateVie = Entry($"RateVie{i + 1}", -1);
                ven.UpperVie = Entry("UpperVie", i);
                ven.LowerVie = Entry("LowerVie", i);
                ven.LowerCie = Entry($"LimitCie{i + 1}", 0);
                ven.UpperCie = Entry($"LimitCie{i + 1}", 1);
            }
        }

        public ChannelConfig this[ushort channel] => _mChannels[channel];

        public ProductType Product { get; set; }

        public IEnumerable<bool> IsConnectVie { get; set; } = new bool[0];

        /// <summary>
        /// The number stored under name, or null.
        /// </summary>
        public double? Value(string name) => _mJson.Value<double?>(name);

        /// <summary>
        /// Element index of the array name, or the number name itself for index -1; 0 when missing.
        /// </summary>
        private float Entry(string name, int index) =>
            (index < 0 ? _mJson[name] : (_mJson[name] as JArray)?.ElementAtOrDefault(index))?.Value<float>() ?? 0;
    }
}
