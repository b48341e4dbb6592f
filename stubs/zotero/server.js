// Stand-in of Zotero with its debug-bridge plugin, for running the toolbar's tests where Zotero
// can't run. It answers POST /debug-bridge/execute?password=... on 127.0.0.1:23119: the body is
// JavaScript, run as the body of an async function with a `Zotero` object over the small library in
// library.json, and the answer is the JSON of its return value. A wrong password, or a script that
// throws, gets an error status. What the scripts change (the selection, the readers opened, the
// prefs) is kept in memory until the process ends.
// Start: node stubs/zotero/server.js (DEBUG_BRIDGE_PASSWORD sets the password it takes).
'use strict';
const fs = require('fs');
const http = require('http');
const path = require('path');

const password = process.env.DEBUG_BRIDGE_PASSWORD || 'YOUR_DEBUG_BRIDGE_PASSWORD';
const library = JSON.parse(fs.readFileSync(path.join(__dirname, 'library.json'), 'utf8'));

const items = new Map();
for (const data of library.items) {
  const item = Object.assign({}, data);
  item.getBestAttachment = async () =>
    [...items.values()].find(a => a.parentID === item.id && a.contentType === 'application/pdf') || false;
  item.getFilePath = () => item.path || false;
  items.set(item.id, item);
}

const itemsURI = library.libraryURI + '/items/';

function itemByURI(uri) {
  if (!uri.startsWith(itemsURI)) return false;
  const key = uri.slice(itemsURI.length);
  return [...items.values()].find(item => item.key === key) || false;
}

let selected = [];
const prefs = new Map();
const prefName = (name, global) => (global ? name : 'extensions.zotero.' + name);

const pane = {
  getSelectedItems: () => selected.map(id => items.get(id)),
  // Selects that item alone; an id that is not in the library leaves nothing selected.
  selectItem: id => {
    selected = items.has(id) ? [id] : [];
    return selected.length > 0;
  },
};

const Zotero = {
  version: library.version,
  getActiveZoteroPane: () => pane,
  URI: {
    getItemURI: item => itemsURI + item.key,
    getURIItemID: uri => (itemByURI(uri) || { id: false }).id,
    getURIItem: async uri => itemByURI(uri),
  },
  Reader: {
    openedItemIDs: [],
    open: async id => {
      Zotero.Reader.openedItemIDs.push(id);
    },
  },
  Prefs: {
    set: (name, value, global) => prefs.set(prefName(name, global), value),
    get: (name, global) => prefs.get(prefName(name, global)),
  },
};

const AsyncFunction = Object.getPrototypeOf(async function () {}).constructor;

function send(res, status, body, type) {
  res.writeHead(status, { 'Content-Type': type || 'text/plain; charset=utf-8' });
  res.end(body);
}

http.createServer((req, res) => {
  const url = new URL(req.url, 'http://127.0.0.1');
  let body = '';
  req.setEncoding('utf8');
  req.on('data', chunk => (body += chunk));
  req.on('end', async () => {
    if (req.method !== 'POST' || url.pathname !== '/debug-bridge/execute') return send(res, 404, 'Not found');
    if (url.searchParams.get('password') !== password) return send(res, 401, 'Wrong password');
    try {
      const result = await new AsyncFunction('Zotero', body)(Zotero);
      send(res, 200, JSON.stringify(result === undefined ? null : result), 'application/json; charset=utf-8');
    } catch (e) {
      send(res, 500, String((e && e.stack) || e));
    }
  });
}).listen(23119, '127.0.0.1', () => console.log('Zotero stand-in listening on 127.0.0.1:23119'));
