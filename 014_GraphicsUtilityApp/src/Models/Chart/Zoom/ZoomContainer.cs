/*
 * Keeps zoom levels keyed by ZoomId around a base level and tracks the id range, so callers can
 * walk outward from the base in either direction.
 */
namespace GraphicsUtility.App.Models.Chart;

public class ZoomContainer<TZoom> where TZoom : class, IZoom
{
    private int _minZoomId;
    private int _maxZoomId;
    private int _baseId;
    
    private Dictionary<int, TZoom> _zooms;

    public TZoom this[int id] => _zooms[id];
    
    public ZoomContainer(TZoom baseZoom)
    {
        _zooms = new Dictionary<int, TZoom> { [baseZoom.ZoomId] = baseZoom };
        _minZoomId = baseZoom.ZoomId;
        _maxZoomId = baseZoom.ZoomId;
        _baseId = baseZoom.ZoomId;
    }
    
    /// <summary>
    /// A duplicate id throws from Dictionary.Add; the "min" id tracks the highest id seen and the
    /// "max" id tracks the lowest.
    /// </summary>
    public void Add(TZoom zoom)
    {
        _zooms.Add(zoom.ZoomId, zoom);
        if(_minZoomId < zoom.ZoomId) _minZoomId = zoom.ZoomId;
        if(_maxZoomId > zoom.ZoomId) _maxZoomId = zoom.ZoomId;
    }
    
    public TZoom GetMinZoom() => _zooms[_minZoomId];
    public TZoom GetMaxZoom() => _zooms[_maxZoomId];
    public TZoom GetBase() => _zooms[_baseId];
    public bool TryGetById(int id, out TZoom zoom) => _zooms.TryGetValue(id, out zoom);
    
    /// <summary>
    /// The range resets to the stored base id, so lookups only find the new zoom when its ZoomId
    /// equals that id.
    /// </summary>
    public void CleanToBase(TZoom baseZoom)
    {
        _zooms.Clear();
        _zooms[baseZoom.ZoomId] = baseZoom;
        _minZoomId = _baseId;
        _maxZoomId = _baseId;
    }
    /// <summary>
    /// Walks ids from base+1 up to the highest id and skips gaps: with base 0 and zooms 1 and 3, it
    /// yields 1 and then 3.
    /// </summary>
    public IEnumerable<TZoom> GetFromBaseToMin()
    {
        TZoom? temp;
        for (var id = _baseId + 1; id <= _minZoomId; id++)
        {
            if (_zooms.TryGetValue(id, out temp))
            {
                yield return temp;
            }
        }
    }
    
    public IEnumerable<TZoom> GetFromBaseToMax()
    {
        TZoom? temp;
        for (var id = _baseId - 1; id >= _maxZoomId; id--)
        {
            if (_zooms.TryGetValue(id, out temp))
            {
                yield return temp;
            }
        }
    }
}
