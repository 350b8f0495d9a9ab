/*
 * Builds and caches the value-axis scales of the chart, each with a tick step and that step's
 * height in pixels. CalculateBaseZoom must run first: it stores the chart height and a rounded
 * maximum and resets the cache to the base scale. GetNextZoom moves one id up (out) or down (in),
 * either reusing a cached scale or deriving one from the widest or narrowest cached scale.
 * CalculateZoomForArea and GetMatchingZoom pick a scale for a value range, first among cached
 * scales and otherwise by stepping repeatedly, caching every scale they build.
 */
using GraphicsUtility.App.Extensions;
using GraphicsUtility.App.Models.Chart;

namespace GraphicsUtility.App.Services
{
    public class YZoomService
    {
        /// <summary>
        /// Массив масштабов
        /// </summary>
        private readonly List<YZoom> _zooms = [];

        private double _chartHeight;
        /// <summary>
        /// Set only by CalculateBaseZoom; until then the fallbacks that return it give null.
        /// </summary>
        private YZoom BazeZoom { get; set; }
        /// <summary>
        /// Maximum as rounded in CalculateBaseZoom; CalculateZoom rounds it again for the pixel
        /// step but stores it as is.
        /// </summary>
        private double _maxVal;

        public YZoom CalculateBaseZoom(double chartHeight, double maxVal)
        {
            _chartHeight = chartHeight;
            _maxVal = maxVal.RoundBoundaryMaxValue2(maxVal.GetOrder());
            // The base scale gets id 0.
            BazeZoom = CalculateZoom(true);
            _zooms.Clear();
            _zooms.Add(BazeZoom);
            return BazeZoom;
        }

        public YZoom CalculateZoom(bool isBase = false, int zoomId = 0)
        {
            // Starts with a step of 1 and multiplies it by 10 until a step is at least 5 px tall;
            // at 500 px with a rounded maximum of 1000, a step of 1 is 0.5 px and a step of 10 is
            // 5 px.
            int countAfterMax = 1;
            double max = _maxVal
                .RoundBoundaryMaxValue2(_maxVal.GetOrder());
            double stepInPixels = GetStepInPixels(max, countAfterMax);

            while (stepInPixels < 5)
            {
                countAfterMax *= 10;
                max = _maxVal
                    .RoundBoundaryMaxValue2(countAfterMax);
                stepInPixels = GetStepInPixels(max, countAfterMax);
            }

            // Marks every ten steps, except on the base scale, where the mark value is 1.
            int stepInVals = countAfterMax * 10;
            if (isBase)
                stepInVals = 1;

            var zoom = new YZoom(
                zoomId: zoomId,
                minValue: 0,
                maxValue: _maxVal,
                stepInValues: countAfterMax,
                stepInPixels: stepInPixels,
                marksAfterValue: stepInVals,
                chartHeight: _chartHeight,
                isBaseZoom: isBase);

            return zoom;
        }

        private double GetStepInPixels(double maxValue, double stepInValues)
        {
            // Decimal division throws on a zero maximum, and the casts throw for values outside
            // the decimal range.
            decimal pixelInValue = (decimal)_chartHeight / (decimal)maxValue;
            decimal stepInPixels = (decimal)stepInValues * pixelInValue;
            return (double)stepInPixels;
        }

        /// <summary>
        /// Базовый масштаб (тот, который используется при старте)
        /// </summary>
        public YZoom GetBaseYZoom() => 
            BazeZoom;

        /// <summary>
        /// Рассчитывает следующий масштаб, ориентируясь на направление масштабирования и текущий ИД масштаба
        /// </summary>
        public YZoom GetNextZoom(ZoomDirection direction, int currentZoomId)
        {
            int nextZoomId = direction switch
            {
                ZoomDirection.Out => currentZoomId + 1,
                ZoomDirection.In => currentZoomId - 1,
                _ => 0
            };

            // Поиск существующего варианта масштаба
            var nextZoom = GetZoomById(nextZoomId);
            if (nextZoom != null)
                return nextZoom;

            nextZoom = direction switch
            {
                ZoomDirection.Out => CalculateNextOutZoom(nextZoomId),
                ZoomDirection.In => CalculateNextInZoom(nextZoomId),
                _ => GetBaseYZoom()
            };

            // The In and Out calculations return the cached limit scale itself at their ends, so
            // the id is checked to keep duplicates out.
            if (GetZoomById(nextZoom.ZoomId) is null)
                _zooms.Add(nextZoom);

            return nextZoom;
        }

        private YZoom CalculateNextInZoom(int nextZoomId)
        {
            // Narrows the scale with the lowest id; once IsMaxZoom reports the limit, that scale
            // comes back unchanged.
            var minZoom =
                _zooms.MinBy(x => x.ZoomId) ?? GetBaseYZoom();

            var isMaxZoom = minZoom.IsMaxZoom();
            if (isMaxZoom)
                return minZoom;


            // The maximum drops by a tenth of its GetOrder value, and the step shrinks tenfold
            // when it would cover a tenth or more of the new maximum.
            decimal maxValue = (decimal)minZoom.MaxValue.GetOrder() / 10;
            decimal stepInValues = (decimal)minZoom.StepInValues;
            var stepAndValue = (decimal)minZoom.MaxValue - maxValue;
            if (stepInValues >= stepAndValue / 10)
                stepInValues /= 10;
            var stepInPixels =
                (decimal)GetStepInPixels((double)stepAndValue, (double)stepInValues);
            var stepAfterValue = (double)stepInValues * 5;
            // At 500 px, a maximum of 900 and a step of 50, a step is about 27.8 px, so every step
            // gets a mark; below 25 px only every fifth does.
            if (stepInPixels >= 25)
            {
                stepAfterValue = (double)stepInValues;
            }

            var zoom = new YZoom(
                zoomId: nextZoomId,
                minValue: 0,
                maxValue: (double)stepAndValue,
                stepInValues: (double)stepInValues,
                stepInPixels: (double)stepInPixels,
                marksAfterValue: stepAfterValue,
                chartHeight: _chartHeight,
                isBaseZoom: false);
            return zoom;
        }

        private YZoom CalculateNextOutZoom(int nextZoomId)
        {
            try
            {
                // Widens the scale with the highest id; once IsMinZoom reports the limit, that
                // scale comes back unchanged.
                var maxZoom =
                    _zooms.MaxBy(x => x.ZoomId) ?? GetBaseYZoom();

                var isMinZoom = maxZoom.IsMinZoom();
                if (isMinZoom)
                    return maxZoom;

                // The maximum grows by a tenth of its GetOrder value.
                double maxVal = maxZoom.MaxValue.GetOrder() / 10d;
                double stepInValues = maxZoom.StepInValues;
                var stepAndValue = maxZoom.MaxValue + maxVal;
                var stepInPixels =
                    GetStepInPixels(stepAndValue, stepInValues);
                // While a step is under 10 px and the maximum under 2,000,000, the step becomes
                // ten times its GetOrder value and the maximum becomes a hundred times the growing
                // increment.
                while (stepInPixels < 10 && stepAndValue < 2000000)
                {
                    stepInValues = stepInValues.GetOrder() * 10d;
                    maxVal = maxVal * 10;
                    stepAndValue = (maxVal * 10);
                    stepInPixels =
                        GetStepInPixels(stepAndValue, stepInValues);
                }

                var stepAfterValue = stepInValues * 5;
                // Steps of 15 px or more get a mark each, others every fifth.
                if (stepInPixels >= 15)
                {
                    stepAfterValue = stepInValues;
                }

                bool isBaseZoom = nextZoomId == 0;
                var zoom = new YZoom(
                    zoomId: nextZoomId,
                    minValue: 0,
                    maxValue: stepAndValue,
                    stepInValues: stepInValues,
                    stepInPixels: stepInPixels,
                    marksAfterValue: stepAfterValue,
                    chartHeight: _chartHeight,
                    isBaseZoom: isBaseZoom);

                return zoom;
            }
            catch (Exception)
            {
                // Any failure, such as the decimal division by zero in the pixel step, yields the
                // base scale.
                return GetBaseYZoom();
            }
        }

        /// <summary>
        /// Рассчитать необходимый ЯП масштабирования для выделенного участка
        /// </summary>
        public YZoom CalculateZoomForArea(
            double minVal,
            double maxVal)
        {
            // A selected area only ever zooms in, through GetMatchingInZoom.
            var result = GetMatchingInZoom(minVal, maxVal);

            return result;
        }

        private YZoom GetMaxOutZoom(
            int zoomId)
        {
            // Fixed scale from -1,000,000 to 1,000,000 in steps of 200,000; at 500 px each step is
            // 50 px.
            var stepInPixels = GetStepInPixels(2000000, 200000);
            var maxOutZoom = new YZoom(
                zoomId: zoomId,
                minValue: -1000000,
                maxValue: 1000000,
                stepInValues: 200000,
                stepInPixels: stepInPixels,
                marksAfterValue: 200000,
                chartHeight: _chartHeight,
                isBaseZoom: false);
            return maxOutZoom;
        }

        private static bool IsBoundsSatisfied(YZoom zoom, double minVal, double maxVal)
        {
            // Ranges of 2,000,000 or more are accepted by the widest limit scale and ranges up to
            // 0.000002 by the narrowest; otherwise the scale's maximum must cover the range.
            decimal range = GetLengthBetweenValues(minVal, maxVal);
            if (range >= 2000000 && zoom.IsMinZoom())
                return true;
            if (range <= 0.000002m && zoom.IsMaxZoom())
                return true;
            bool result = (decimal)zoom.MaxValue >= range;
            return result;
        }

        private static decimal GetLengthBetweenValues(
            double minVal,
            double maxVal)
        {
            // Span for each sign case: -3 to 5 gives 8, -5 to -2 gives 3, 0 to 7 gives 7; other
            // combinations fall back to maxVal.
            decimal range = default;
            if (minVal == 0 && maxVal > 0)
            {
                range = (decimal)maxVal;
            }
            else if (minVal > 0 && maxVal > 0)
            {
                range = (decimal)maxVal - (decimal)minVal;
            }
            else if (minVal < 0 && maxVal > 0)
            {
                range = Math.Abs((decimal)minVal)
                    + Math.Abs((decimal)maxVal);
            }
            else if (minVal < 0 && maxVal < 0)
            {
                range = Math.Abs(Math.Abs((decimal)maxVal) - Math.Abs((decimal)minVal));
            }
            else if (maxVal == 0 && minVal < 0)
            {
                range = 0 + Math.Abs((decimal)minVal);
            }
            else
            {
                range = (decimal)maxVal;
            }

            return range;
        }

        public YZoom GetMatchingZoom(double minValue, double maxValue)
        {
            // Smallest cached scale whose maximum covers the range.
            var zoom = _zooms
               .OrderBy(z => z.MaxValue)?
               .FirstOrDefault	(z => IsBoundsSatisfied(z, minValue, maxValue));
            if (zoom is not null)
            {
                return zoom;
            }

            // Otherwise widens from the cached scale with the largest maximum, caching each new
            // scale, until the range fits or IsMinZoom stops it.
            var z = _zooms.MaxBy(z => z.MaxValue) ?? GetBaseYZoom();

            zoom = z;
            int nextZoomId = zoom.ZoomId + 1;

            while (!IsBoundsSatisfied(zoom, minValue, maxValue) && !zoom.IsMinZoom())
            {
                zoom = CalculateNextOutZoom(nextZoomId);
                nextZoomId = zoom.ZoomId + 1;
                _zooms.Add(zoom);
            }

            return zoom;
        }

        private YZoom GetMatchingInZoom(double minValue, double maxValue)
        {
            decimal range = GetLengthBetweenValues(minValue, maxValue);
            // Widest cached scale whose maximum fits inside the range.
            YZoom? zoom = _zooms
                .OrderByDescending(z => z.MaxValue)
                ?.FirstOrDefault(z => (decimal)z.MaxValue <= range);
            if (zoom is not null)
            {
                return zoom;
            }

            // Otherwise narrows from the lowest id, caching each new scale, until the maximum fits
            // or IsMaxZoom stops it.
            var firstMin = _zooms.MinBy(z => z.ZoomId) ?? GetBaseYZoom();
            zoom = firstMin;
            int nextZoomId = zoom.ZoomId - 1;

            while ((decimal)zoom.MaxValue > range && !zoom.IsMaxZoom())
            {
                zoom = CalculateNextInZoom(nextZoomId);
                nextZoomId = zoom.ZoomId - 1;
                _zooms.Add(zoom);
            }

            return zoom;
        }

        public YZoom? GetZoomById(int zoomId) =>
            _zooms.FirstOrDefault(z => z.ZoomId == zoomId);

        /// <summary>
        /// Returns the cache list itself, so scales added later show up through it.
        /// </summary>
        public IEnumerable<YZoom> GetZooms() => _zooms;
    }
}
