public enum Zones { TUTORIAL = 1, WALD, WUESTE, MINE, EIS, KLO }

public enum Languages { EN, DE, RU, ES, FR, IT, NL, PL, PT, BR, SE }

public enum ShapeType { QUAD, LINE, DOUBLE, DIAGONAL, POINT, LITTLEL, RHOMB, X, BIGL, SEVEN, T }

public enum SlugballState { EMPTY, TAKEN }

public enum ParticleType { PLACE_FX, DELETE_FX }

public enum LevelType { INTERNAL, EDITOR }

public enum LevelFilter { ALL, MOST_RECENT, MOST_DOWNLOADED, BEST_RATED }

public enum ServerResultType { ACCOUNT, LEVELS, LEVELINFO, LEVELDATA, LEVELRATE, LEVELPOST }

public enum FadeType { TO, FROM }

public enum Alignment { UPPER_LEFT, UPPER_CENTER, UPPER_RIGHT, MIDDLE_LEFT, MIDDLE_CENTER, MIDDLE_RIGHT, LOWER_LEFT, LOWER_CENTER, LOWER_RIGHT }

public enum SpecialPos { LeftUpperCorner, LeftLowerCorner, RightUpperCorner, RightLowerCorner, Left, Top, Bottom, Right }
public enum AnimationType { MOVE, ROTATE, SCALE, FADE }
