// Converts lorvino XML for PdomServiceProvider: warmup, convertXml and
// convertXmlToVersionWithMinorAsXml. Plain JavaScript for V8 with no browser objects; it uses
// parseXml and serializeXml from pdom.parser.js, which the engine runs next.
// A <lorvino version="major.minor"> document is read up to major version 2; other documents
// (<zuiprezi>) carry no version and are already in the form the parser reads.

var supportedMajorVersion = 2;

function readLorvinoVersion(doc) {
    var match = doc.root.name === 'lorvino' && /^(\d+)(?:\.(\d+))?$/.exec(doc.root.attributes.version || '');
    return match ? { major: parseInt(match[1], 10), minor: parseInt(match[2] || '0', 10) } : null;
}

// The result's lorvino is the converted XML; isUnsupportedDocumentVersion marks a document of a
// newer major version than this converter reads.
function convertXml(xml) {
    var doc = parseXml(xml), version = readLorvinoVersion(doc);
    if (version && version.major > supportedMajorVersion) {
        return { isUnsupportedDocumentVersion: true };
    }
    return { isUnsupportedDocumentVersion: false, lorvino: serializeXml(doc) };
}

// Writes the document as version major.minor. Only a lorvino document of that major version and
// no newer minor version can be written so.
function convertXmlToVersionWithMinorAsXml(majorVersion, minorVersion, xml) {
    var doc = parseXml(xml), version = readLorvinoVersion(doc);
    if (!version || version.major !== majorVersion || version.minor > minorVersion) {
        return { isUnsupportedDocumentVersion: true };
    }
    doc.root.attributes.version = majorVersion + '.' + minorVersion;
    return { isUnsupportedDocumentVersion: false, lorvino: serializeXml(doc) };
}

// Runs a conversion once so that the engine has compiled the code before real work.
function warmup() {
    return convertXml('<lorvino version="' + supportedMajorVersion + '"/>').lorvino;
}
