/*
 * Builds and caches the time-axis scales of the chart, in nanoseconds, each kept with a step
 * between ticks and that step's width in pixels. CalculateBaseZoom must run first: it stores the
 * chart size and start date that every later scale copies, and resets the cache to the single base
 * scale with id 0. Stepping out gives ids above zero, each scale one second wider than the widest
 * cached one. Stepping in gives ids below zero, each 0.1 second narrower than the narrowest, down
 * to 0.2 second. GetNextZoom and CalculateZoomForArea reuse cached scales first and add the scales
 * they compute to the cache.
 */
using GraphicsUtility.App.Models.Chart;

namespace GraphicsUtility.App.Services
{
    public class XZoomService
    {
        /// <summary>
        /// Массив масштабов
        /// </summary>
        private readonly List<XZoom> _zooms = [];

        /// <summary>
        /// Set only by CalculateBaseZoom and null until then, so the other public methods need that
        /// call first.
        /// </summary>
        private XZoom BaseZoom { get; set; }
        /// <summary>
        /// Chart size and start date captured by CalculateBaseZoom and copied into every scale
        /// built afterwards; the width drives every pixel step.
        /// </summary>
        private double _chartWidth;
        private double _chartHeight;
        private DateTime _startDate;

        /// <summary>
        /// Расчитать минимальный вариант масштабирования (60 сек, шаблон 1 сек)
        /// </summary>
        public XZoom CalculateBaseZoom(double chartWidth, double chartHeight, DateTime startDate)
        {
            _chartWidth = chartWidth;
            _chartHeight = chartHeight;
            _startDate = startDate;
            // Base scale is 60 s wide with a tick every second and marks every 10 s; at 600 px
            // each tick is 600 / 60e9 * 1e9 = 10 px.
            var xZoom = GetXZoom(
                maxNanosecs: 60 * 1e+9,
                stepInVals: 1 * 1e+9,
                zoomId: 0,
                marksAfterNanosecs: 10 * 1e+9);
            // Clearing before adding means a new size or start date discards every scale built for
            // the old one.
            _zooms.Clear();
            _zooms.Add(xZoom);
            BaseZoom = xZoom;
            return xZoom;
        }

        public XZoom GetBaseZoom()
        {
            return BaseZoom;
        }

        /// <summary>
        /// Рассчитывает следующий масштаб, ориентируясь на направление масштабирования и текущий ИД масштаба
        /// </summary>
        public XZoom GetNextZoom(ZoomDirection direction, int currentZoomId)
        {
            // Out raises the id and In lowers it; any other direction maps to id 0, the base
            // scale.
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
                _ => GetBaseZoom()
            };

            // CalculateNextInZoom hands back the narrowest cached scale unchanged once the floor
            // is reached, so the id is checked again to keep duplicates out of the cache.
            if (GetZoomById(nextZoom.ZoomId) is null)
                _zooms.Add(nextZoom);

            return nextZoom;
        }

        private XZoom? GetZoomById(int id)
        {
            return _zooms.FirstOrDefault(z => z.ZoomId == id);
        }

        /// <summary>
        /// Рассчитать следующий яп настройки оси X при масштабировании
        /// на уменьшение
        /// </summary>
        private XZoom CalculateNextOutZoom(
            int nextZoomId)
        {
            // The new scale grows from the widest cached scale (highest id), not from
            // currentZoomId, and its tick grows only in whole multiples of the base step.
            var baseZoom = GetBaseZoom();
            var stepInValues = baseZoom.StepInValues;
            var maxZoom = _zooms.MaxBy(x => x.ZoomId) ?? baseZoom;
            var maxValue = maxZoom.MaxValue;
            var maxNanosecs = maxValue + 1e+9;
            var stepInVals = maxZoom.StepInValues;
            var stepInPixels = GetStepInPixels(maxNanosecs, stepInVals);
            // Adds one base step at a time until a tick spans at least 5 px; at 600 px and 61e9 ns
            // the 1e9 step is already about 9.8 px, so it stays.
            while (stepInPixels < 5)
            {
                stepInVals = stepInVals + stepInValues;
                stepInPixels = GetStepInPixels(maxNanosecs, stepInVals);
            }

            // Marks every fourth tick.
            var nextZoom = GetXZoom(maxNanosecs, stepInVals, nextZoomId, stepInVals * 4);
            return nextZoom;
        }

        /// <summary>
        /// Рассчитать следующий яп настройки оси X при масштабировании
        /// на увеличение
        /// </summary>
        private XZoom CalculateNextInZoom(
            int nextZoomId)
        {
            var minZoom =
                _zooms.MinBy(x => x.ZoomId) ?? GetBaseZoom();
            // A scale exactly 0.2 s wide is the floor: it is returned as is and no new scale is
            // made.
            if (minZoom.MaxValue.Equals(2e+8))
            {
                return minZoom;
            }

            // Decimal keeps the 1e8 subtractions exact, so a width that starts as a whole multiple
            // of 0.1 s lands exactly on 2e8 and the floor check matches.
            decimal stepInValues = (decimal)minZoom.StepInValues;
            var maxVal = (decimal)minZoom.MaxValue - 100000000;
            // The tick shrinks tenfold only when it would cover a tenth or more of the axis; at
            // 59.9e9 wide a 1e9 tick stays, but at 9e8 wide it becomes 1e8.
            if (stepInValues >= maxVal / 10)
                stepInValues /= 10;
            var stepInPixels = (decimal)GetStepInPixels((double)maxVal, (double)stepInValues);
            // Marks every fifth tick.
            var stepAfterValue = (double)stepInValues * 5;

            if (maxVal == 200000000)
            {
                return new XZoom(
                    zoomId: nextZoomId,
                    stepInValues: (double)stepInValues,
                    maxNanosecs: (double)maxVal,
                    stepInPixels: (double)stepInPixels,
                    marksAfterNanosecs: stepAfterValue,
                    chartWidth: _chartWidth,
                    chartHeight: _chartHeight,
                    isBaseZoom: false,
                    startDate: _startDate);
            }

            var nextZoom = new XZoom(
                zoomId: nextZoomId,
                stepInValues: (double)stepInValues,
                maxNanosecs: (double)maxVal,
                stepInPixels: (double)stepInPixels,
                marksAfterNanosecs: stepAfterValue,
                chartWidth: _chartWidth,
                chartHeight: _chartHeight,
                isBaseZoom: false,
                startDate: _startDate);
            return nextZoom;
        }

        /// <summary>
        /// Рассчитать необходимый ЯП масштабирования для выделенного участка
        /// </summary>
        public XZoom CalculateZoomForArea(double fromNanosecs, double toNanosecs)
        {
            decimal durationInNanosecs = (decimal)(toNanosecs - fromNanosecs);

            // Picks the widest cached scale that still fits inside the selection.
            var zoom = _zooms
               .OrderByDescending(z => z.MaxValue)
               ?.FirstOrDefault(z => z.MaxValue <= (double)durationInNanosecs);

            if (zoom is not null)
            {
                return zoom;
            }

            // No cached scale is that narrow, so narrowing starts from the lowest id and every new
            // scale is cached; with only the base cached, a 30 s selection takes about 300 steps
            // of 0.1 s.
            var z = _zooms.MinBy(z => z.ZoomId) ?? GetBaseZoom();
            zoom = z;
            int nextZoomId = zoom.ZoomId - 1;

            while ((decimal)zoom.MaxValue > durationInNanosecs && !zoom.IsMaxZoom())
            {
                zoom = CalculateNextInZoom(nextZoomId);
                nextZoomId = zoom.ZoomId - 1;
                _zooms.Add(zoom);
            }

            return zoom;
        }

        private double GetStepInPixels(double maxValue, double stepInValues)
        {
            // Pixels per nanosecond times the tick length: 600 px over 60e9 ns with a 1e9 step
            // gives 10 px.
            double pixelInValue = _chartWidth / maxValue;
            double stepInPixels = stepInValues * pixelInValue;
            return stepInPixels;
        }

        /// <summary>
        /// Расчитать яп масштабирования
        /// </summary>
        /// <param name="maxNanosecs">
        /// Максимальное значение по оси х [наносекунды]
        /// </param>
        /// <param name="stepInVals">
        /// Шаг между засечками [наносекунды]
        /// </param>
        /// <param name="zoomId">
        /// Уникальный ИД масштаба
        /// </param>
        private XZoom GetXZoom(
            double maxNanosecs,
            double stepInVals,
            int zoomId,
            double marksAfterNanosecs)
        {
            double stepInPixels = GetStepInPixels(maxNanosecs, stepInVals);

            // Only id 0 is flagged as the base scale.
            bool isBaseZoom = zoomId == 0;
            var zoom = new XZoom(
                zoomId: zoomId,
                stepInValues: stepInVals,
                maxNanosecs: maxNanosecs,
                stepInPixels: stepInPixels,
                marksAfterNanosecs: marksAfterNanosecs,
                chartWidth: _chartWidth,
                chartHeight: _chartHeight,
                isBaseZoom: isBaseZoom,
                startDate: _startDate);

            return zoom;
        }
    }
}
