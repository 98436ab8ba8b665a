// Reads lorvino documents (a small XML reader and writer) and answers what PdomServiceProvider
// asks of them: parseXmlToLorvinoDom, getLorvinoInfo and updateUploadedMediaEntities. Plain
// JavaScript for V8 with no browser objects. The element and attribute names are the ones
// CoreLorvinoXmlProcessor, LogoCssHelper and StyleUpdater read.

var xmlEntities = { lt: '<', gt: '>', amp: '&', quot: '"', apos: "'" };
var xmlName = '[A-Za-z_:][\\w.:-]*';
var xmlStartTag = new RegExp('<(' + xmlName + ')((?:\\s+' + xmlName + '\\s*=\\s*(?:"[^"<]*"|\'[^\'<]*\'))*)\\s*(/?)>', 'y');
var xmlEndTag = new RegExp('</(' + xmlName + ')\\s*>', 'y');
var xmlAttribute = new RegExp('(' + xmlName + ')\\s*=\\s*(?:"([^"<]*)"|\'([^\'<]*)\')', 'g');

function decodeXml(text, position) {
    return text.replace(/&(#x[0-9a-fA-F]+|#[0-9]+|\w+);|&/g, function (match, entity) {
        if (entity && entity[0] === '#') {
            return String.fromCodePoint(entity[1] === 'x' ? parseInt(entity.slice(2), 16) : parseInt(entity.slice(1), 10));
        }
        if (!entity || !Object.prototype.hasOwnProperty.call(xmlEntities, entity)) {
            throw new Error('Unknown entity ' + match + ' at position ' + position);
        }
        return xmlEntities[entity];
    });
}

// Nodes: { type: 'document', children, root }, { type: 'element', name, attributes, children },
// { type: 'text' | 'cdata' | 'raw', value }. Whitespace-only text is dropped, as XmlDocument does.
function parseXml(xml) {
    var doc = { type: 'document', children: [], root: null }, stack = [doc], pos = 0, match;
    function fail(message) { throw new Error(message + ' at position ' + pos); }
    function readTo(end) {
        var i = xml.indexOf(end, pos);
        if (i < 0) fail('Unterminated ' + xml.substr(pos, 4));
        var raw = xml.slice(pos, i + end.length);
        pos = i + end.length;
        return raw;
    }
    if (typeof xml !== 'string') fail('No XML text');
    while (pos < xml.length) {
        var parent = stack[stack.length - 1];
        if (xml[pos] !== '<') {
            var next = xml.indexOf('<', pos);
            if (next < 0) next = xml.length;
            var text = decodeXml(xml.slice(pos, next), pos);
            if (/\S/.test(text)) {
                if (parent === doc) fail('Text outside the root element');
                parent.children.push({ type: 'text', value: text });
            }
            pos = next;
        } else if (xml.startsWith('<![CDATA[', pos)) {
            if (parent === doc) fail('CDATA outside the root element');
            parent.children.push({ type: 'cdata', value: readTo(']]>').slice(9, -3) });
        } else if (xml.startsWith('<!--', pos)) {
            parent.children.push({ type: 'raw', value: readTo('-->') });
        } else if (xml.startsWith('<?', pos) || xml.startsWith('<!', pos)) {
            parent.children.push({ type: 'raw', value: readTo(xml[pos + 1] === '?' ? '?>' : '>') });
        } else if (xml[pos + 1] === '/') {
            xmlEndTag.lastIndex = pos;
            match = xmlEndTag.exec(xml);
            if (!match) fail('Malformed end tag');
            if (parent === doc || parent.name !== match[1]) fail('Unexpected end tag </' + match[1] + '>');
            stack.pop();
            pos = xmlEndTag.lastIndex;
        } else {
            xmlStartTag.lastIndex = pos;
            match = xmlStartTag.exec(xml);
            if (!match) fail('Malformed start tag');
            if (parent === doc && doc.root) fail('Second root element <' + match[1] + '>');
            var element = { type: 'element', name: match[1], attributes: {}, children: [] }, attribute;
            xmlAttribute.lastIndex = 0;
            while ((attribute = xmlAttribute.exec(match[2]))) {
                if (Object.prototype.hasOwnProperty.call(element.attributes, attribute[1])) fail('Repeated attribute ' + attribute[1]);
                element.attributes[attribute[1]] = decodeXml(attribute[2] !== undefined ? attribute[2] : attribute[3], pos);
            }
            parent.children.push(element);
            if (parent === doc) doc.root = element;
            if (!match[3]) stack.push(element);
            pos = xmlStartTag.lastIndex;
        }
    }
    if (stack.length > 1) fail('Unclosed element <' + stack[stack.length - 1].name + '>');
    if (!doc.root) fail('No root element');
    return doc;
}

function escapeXml(text) {
    return String(text).replace(/[&<>"]/g, function (c) { return '&' + { '&': 'amp', '<': 'lt', '>': 'gt', '"': 'quot' }[c] + ';'; });
}

function serializeXml(node) {
    switch (node.type) {
        case 'text': return escapeXml(node.value);
        case 'cdata': return '<![CDATA[' + node.value + ']]>';
        case 'raw': return node.value;
    }
    var inner = node.children.map(serializeXml).join('');
    if (node.type === 'document') return inner;
    var xml = '<' + node.name;
    for (var name in node.attributes) xml += ' ' + name + '="' + escapeXml(node.attributes[name]) + '"';
    return xml + (node.children.length ? '>' + inner + '</' + node.name + '>' : '/>');
}

function childElement(element, name) {
    return element && element.children.filter(function (c) { return c.name === name; })[0] || null;
}

// The elements at a child path such as 'sound/t' below the given element.
function elementsAt(element, path) {
    return path.split('/').reduce(function (elements, name) {
        return [].concat.apply([], elements.map(function (e) { return e.children.filter(function (c) { return c.name === name; }); }));
    }, [element]);
}

function descendantElements(element, name, found) {
    found = found || [];
    element.children.forEach(function (c) {
        if (c.type !== 'element') return;
        if (c.name === name) found.push(c);
        descendantElements(c, name, found);
    });
    return found;
}

function innerText(node) {
    if (!node) return null;
    if (node.type !== 'element') return node.type === 'raw' ? '' : node.value;
    return node.children.map(innerText).join('');
}

function setInnerText(node, value) {
    if (node.type === 'element') node.children = [{ type: 'text', value: value }];
    else { node.type = 'text'; node.value = value; }
}

function childWithText(element, name, value) {
    var child = childElement(element, name);
    if (!child) element.children.push(child = { type: 'element', name: name, attributes: {}, children: [] });
    setInnerText(child, value);
}

function sha1(text) {
    var bytes = unescape(encodeURIComponent(text)), n = bytes.length, words = [], w = [], i, j;
    function rotl(x, s) { return (x << s) | (x >>> (32 - s)); }
    for (i = 0; i < n; i++) words[i >> 2] |= bytes.charCodeAt(i) << (24 - (i % 4) * 8);
    words[n >> 2] |= 0x80 << (24 - (n % 4) * 8);
    words[(((n + 8) >> 6) << 4) + 15] = n * 8;
    var h = [0x67452301, 0xEFCDAB89, 0x98BADCFE, 0x10325476, 0xC3D2E1F0];
    for (i = 0; i < words.length; i += 16) {
        var a = h[0], b = h[1], c = h[2], d = h[3], e = h[4];
        for (j = 0; j < 80; j++) {
            w[j] = j < 16 ? words[i + j] | 0 : rotl(w[j - 3] ^ w[j - 8] ^ w[j - 14] ^ w[j - 16], 1);
            var f = j < 20 ? (b & c) | (~b & d) : j < 40 || j >= 60 ? b ^ c ^ d : (b & c) | (b & d) | (c & d);
            var k = j < 20 ? 0x5A827999 : j < 40 ? 0x6ED9EBA1 : j < 60 ? 0x8F1BBCDC : 0xCA62C1D6;
            var t = (rotl(a, 5) + f + e + k + w[j]) | 0;
            e = d; d = c; c = rotl(b, 30); b = a; a = t;
        }
        h = [h[0] + a | 0, h[1] + b | 0, h[2] + c | 0, h[3] + d | 0, h[4] + e | 0];
    }
    return h.map(function (x) { return ('0000000' + (x >>> 0).toString(16)).slice(-8); }).join('');
}

// Parse errors are reported in errors, which the C# side throws as one AggregateException.
function parseXmlToLorvinoDom(xml) {
    try {
        return { lorvino: parseXml(xml) };
    } catch (e) {
        return { errors: [String(e.message)] };
    }
}

// The first url(...) in a "Logo { src: ... }" rule (LogoCssHelper) and in each @font-face rule
// (StyleUpdater), with surrounding quotes removed.
var cssLogo = /\s*Logo\s*\{[^\}]*\s*src\s*:\s*url\s*\(\s*([^)]+)\s*\)[^\}]*\}/;
var cssFontFace = /\s*@font-face\s*\{[^\}]*\s*src\s*:\s*url\s*\(\s*([^)]+)\s*\)[^\}]*\}/g;
var youtubeUrl = /^[a-z][\w+.-]*:\/\/([^\/?#:@]*\.)?youtube\.com(?=[\/?#:]|$)/i;

function trimQuotes(text) { return text.replace(/^['"]+|['"]+$/g, ''); }

// mediaAssets is keyed by the kind names of MediaAssetKind's [LorvinoParser] attributes.
function getLorvinoInfo(doc) {
    var root = doc.root, mediaAssets = {}, fonts = [], match;
    function add(kind, id, url) {
        var asset = { onlineAssetId: id, onlineAssetUrl: url };
        (mediaAssets[kind] = mediaAssets[kind] || []).push(asset);
        return asset;
    }
    descendantElements(root, 'object').forEach(function (object) {
        var resource = childElement(object, 'resource'), source = childElement(object, 'source');
        if (!resource && !source) return;
        // As CoreLorvinoXmlProcessor: resource/id, else the text first in source; resource/url,
        // else source/url.
        var id = innerText(childElement(resource, 'id')), url = innerText(childElement(resource, 'url'));
        if (id === null && source && source.children.length && source.children[0].type === 'text') id = source.children[0].value.trim();
        if (url === null) url = innerText(childElement(source, 'url'));
        var type = object.attributes.type;
        var kind = type === 'video' ? (youtubeUrl.test(url || '') ? 'video/youtube' : 'video/video')
            : ['image', 'swf', 'pdf'].indexOf(type) >= 0 ? type : 'unknown';
        if (kind !== 'pdf') return add(kind, id, url);
        // Each pdf object shows one page (its page attribute, 1 when absent) of its document.
        var page = parseInt(object.attributes.page, 10) || 1;
        var pdf = (mediaAssets.pdf || []).filter(function (a) { return a.onlineAssetId === id && a.onlineAssetUrl === url; })[0] || add(kind, id, url);
        pdf.pageNumbers = pdf.pageNumbers || [];
        if (pdf.pageNumbers.indexOf(page) < 0) pdf.pageNumbers.push(page);
    });
    elementsAt(root, 'sound/t').forEach(function (t) {
        add('sound', t.attributes.id || null, t.attributes.url || null);
    });
    var css = innerText(elementsAt(root, 'style')[0]) || '';
    if ((match = cssLogo.exec(css))) add('logo', null, trimQuotes(match[1]));
    while ((match = cssFontFace.exec(css))) fonts.push(trimQuotes(match[1]));
    return {
        mediaAssets: mediaAssets,
        fonts: fonts,
        hasVoiceOver: elementsAt(root, 'path/s/playTrack').length > 0,
        hasBackgroundSound: elementsAt(root, 'sound').some(function (s) { return !!s.attributes.bgTrackId; }),
        pitchContentHash: sha1(serializeXml(doc))
    };
}

// MediaType.Logo's value in the serialized UploadMediaEntity.
var logoMediaType = 3;

// mediaEntitiesJson: the uploaded UploadMediaEntity objects keyed by the url the document held
// before the upload. Rewrites their references as CoreLorvinoXmlProcessor.UpdateMediaProperties.
function updateUploadedMediaEntities(doc, mediaEntitiesJson) {
    var root = doc.root, entities = JSON.parse(mediaEntitiesJson) || {};
    var uploaded = Object.keys(entities).map(function (url) { return entities[url]; });
    function entityFor(url) { return url !== null && Object.prototype.hasOwnProperty.call(entities, url) ? entities[url] : null; }
    descendantElements(root, 'object').forEach(function (object) {
        var type = object.attributes.type, source = childElement(object, 'source');
        var entity = (type === 'image' || type === 'video') && entityFor(innerText(childElement(source, 'url')));
        if (!entity) return;
        var resource = childElement(object, 'resource');
        if (!resource) object.children.push(resource = { type: 'element', name: 'resource', attributes: {}, children: [] });
        childWithText(resource, 'id', entity.ResourceId);
        childWithText(resource, 'url', entity.Url);
        setInnerText(source.children[0], entity.ResourceId);
        childWithText(source, 'url', entity.Url);
    });
    elementsAt(root, 'sound').forEach(function (sound) {
        elementsAt(sound, 't').forEach(function (t) {
            var entity = entityFor(t.attributes.url || null);
            if (!entity) return;
            if (sound.attributes.bgTrackId !== undefined && sound.attributes.bgTrackId === t.attributes.id) sound.attributes.bgTrackId = entity.ResourceId;
            t.attributes.id = entity.ResourceId;
            t.attributes.url = entity.Url;
        });
    });
    // Play tracks refer to the sound ids the document had before the upload (ObjectId).
    elementsAt(root, 'path/s/playTrack').forEach(function (playTrack) {
        var entity = uploaded.filter(function (e) { return e.ObjectId === playTrack.attributes.id; })[0];
        if (entity) playTrack.attributes.id = entity.ResourceId;
    });
    var style = elementsAt(root, 'style')[0];
    var logoUrl = style && Object.keys(entities).filter(function (url) { return entities[url].MediaType === logoMediaType; })[0];
    if (logoUrl) setInnerText(style, innerText(style).split(logoUrl).join(entities[logoUrl].Url));
    var xml = serializeXml(doc);
    return { xml: xml, contentHash: sha1(xml) };
}
