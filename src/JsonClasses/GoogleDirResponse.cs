/*
 * Data classes mirror a JSON reply made of a status string and routes, each route holding legs and
 * each leg holding steps; GoogleDirResponse and RootObject share those fields, holding routes as
 * an array or as a List.
 */
using System.Collections.Generic;
// ReSharper disable InconsistentNaming
namespace JsonClasses {
  public class GoogleDirResponse {
    private string _status;
    private Route[] _routes;

    public string status {
      get => _status;
      set => _status = value;
    }

    public Route[] routes {
      get => _routes;
      set => _routes = value;
    }
  }
  public class RootObject {
    private List<Route> _routes;
    private string _status;

    public List<Route> routes {
      get => _routes;
      set => _routes = value;
    }

    public string status {
      get => _status;
      set => _status = value;
    }
  }
  public class Route {
    private Leg[] _legs;

    public Leg[] legs {
      get => _legs;
      set => _legs = value;
    }
  }
  public class Leg {
    private Step[] _steps;

    public Step[] steps {
      get => _steps;
      set => _steps = value;
    }
  }
  /// <summary>
  /// Step declares no members, so no fields of a step in the JSON are kept.
  /// </summary>
  public class Step {
  }
}
