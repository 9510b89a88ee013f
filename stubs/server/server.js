// Stand-in of the game's server, not the server itself: answers what src/Player.cs emits from the data in
// tournament.json, and sends every client each `Event {json}` line typed on its standard input (the director).
const fs = require('fs');
const http = require('http');
const path = require('path');
const readline = require('readline');
const { Server } = require('socket.io');

const port = Number(process.argv[2] || 3000);
const data = JSON.parse(fs.readFileSync(path.join(__dirname, 'tournament.json'), 'utf8'));
const match = { np1: 0, np2: 0, nqm: 0, answers: {} };

// GET /PROFILE/N.jpg: the players' pictures.
const server = http.createServer((req, res) => {
  const picture = /^\/PROFILE\/([1-8])\.jpg$/.exec(req.url);
  if (!picture) return res.writeHead(404).end();
  res.writeHead(200, { 'Content-Type': 'image/jpeg' }).end(fs.readFileSync(path.join(__dirname, 'PROFILE', picture[1] + '.jpg')));
});
const io = new Server(server);

// Time as Player.cs counts it: whole minutes since 0001-01-01 00:00 UTC.
function minutes(date) {
  return Math.floor((date - new Date('0001-01-01T00:00:00Z')) / 60000);
}

function player(req) {
  return data.players.find(p => p.user === String(req.user) && p.pass === String(req.pass));
}

function checkAnswer(fields) {
  return { ans1: match.answers[1] ?? 0, ans2: match.answers[2] ?? 0, nqm: match.nqm, np1: match.np1, np2: match.np2, ...fields };
}

io.on('connection', socket => {
  console.log('connected ' + socket.id);
  socket.onAny((event, req) => console.log('<- ' + event + ' ' + JSON.stringify(req ?? {})));
  socket.on('CHeckUpdatePlayersA', () => socket.emit('CHeckUpdatePlayersA', { VU: data.VU, VUAd: data.VUAd }));
  socket.on('LoginPlayer', req => {
    if (!player(req)) return socket.emit('CheckLoginPlayer', { state: 'false' });
    const answer = { state: 'true', nm: data.nm };
    data.players.forEach((p, i) => { answer['fn' + (i + 1)] = p.fn; answer['c' + (i + 1)] = p.c; });
    for (const figure of ['SP1N', 'SP2N', 'WIN']) data[figure].forEach((n, i) => { answer[figure + (i + 1)] = n; });
    socket.emit('CheckLoginPlayer', answer);
  });
  socket.on('TimePlayer', req => socket.emit('CheckTimePlayer', !player(req) ? { state: 'false' } : {
    state: 'true', PlayersEnable: data.PlayersEnable, ViewersEnable: data.ViewersEnable, time: minutes(new Date(data.start))
  }));
  socket.on('setLogoutPlayer', () => socket.emit('LogoutPlayer', {}));
  socket.on('setAnswer', req => {
    const p = String(req.user) === String(match.np1) ? 1 : String(req.user) === String(match.np2) ? 2 : 0;
    if (!p) return;
    match.answers[p] = req.a;
    io.emit('SndAnswer', { p, a: req.a });
    if (match.answers[1] !== undefined && match.answers[2] !== undefined) io.emit('CheckAnswer', checkAnswer({}));
  });
});

// The director: it keeps the match's players and question number from what it sends, and a CheckAnswer
// line (time up) gets from them, and from the answers given, the fields it leaves out.
readline.createInterface({ input: process.stdin }).on('line', line => {
  const typed = /^(\S+)\s*(.*)$/.exec(line.trim());
  if (!typed) return;
  const event = typed[1];
  let fields;
  try {
    fields = typed[2] ? JSON.parse(typed[2]) : {};
  } catch (e) {
    return console.log('not JSON: ' + typed[2]);
  }
  if (event === 'StartVSStart' || event === 'StartInGame') Object.assign(match, { np1: fields.np1, np2: fields.np2 });
  if (event === 'StartLoadingStart') match.nqm = fields.nqm;
  if (event === 'StartInGame') match.answers = {};
  if (event === 'CheckAnswer') fields = checkAnswer(fields);
  io.emit(event, fields);
  console.log('-> ' + event + ' ' + JSON.stringify(fields));
});

server.listen(port, '127.0.0.1', () => console.log('listening on 127.0.0.1:' + server.address().port));
