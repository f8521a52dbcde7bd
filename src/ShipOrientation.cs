public enum ShipOrientation { Horizontal, Vertical }
